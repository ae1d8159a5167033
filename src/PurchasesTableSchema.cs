/*
 * Defines a serializable purchase record holding an id, a required level, a type, a description, a
 * cost and a priority, plus a table of such records.
 */
using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;
using GnomesGarden.Purchases;
using System;

[Serializable]
public class PurchaseRecord : BaseRecord
{
    public string PurchaseId;
    public int PurchaseLevel;
    public PurchaseType PurchaseType;
    public string Description;
    public int Cost;
    public int Priority; 
}

[Serializable]
public class PurchasesTable : BaseTable<PurchaseRecord>
{

}
