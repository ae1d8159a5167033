/*
 * Defines a serializable per-level record of tip, task and strategy text with an objects atlas,
 * plus its table type.
 */
using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;
using System;

[Serializable]
public class LevelTipRecord : BaseRecord
{
    public int level;
    public string tip;
    public string task;
    public string strategy;
    public tk2dSpriteCollectionData objectsAtlas;
}

[Serializable]
public class LevelTipsTable : BaseTable<LevelTipRecord>
{

}
