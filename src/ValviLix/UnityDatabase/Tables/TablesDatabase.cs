using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace ValviLix.UnityDatabase.Tables
{
    /// <summary>
    /// Table for UnityDatabase
    /// Multiply Tables implements this type. Only relation of Tables is this their record type is TableRecord
    /// </summary>
    public sealed class TablesDatabase : BaseTable<TableRecord>
    {
    }
}
