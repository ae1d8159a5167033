/*
 * Defines a serializable record that pairs a cell type and a world id with a sprite collection,
 * plus a table of such records.
 */
using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;
using System;

[Serializable]
public class HexTileSprite : BaseRecord
{
    public int cellType;
    public tk2dSpriteCollectionData collection;
    public int worldId;
}

[Serializable]
public class HexTileSpriteTable : BaseTable<HexTileSprite>
{

}
