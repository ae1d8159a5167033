/*
 * Resolves tables and records at runtime from one TablesDatabase, whose records each point at a
 * ScriptableObjectTable. Generic lookups match a table by comparing its RecordType with the
 * requested record type. GetTableDirectly matches by the table's own class instead.
 */
using System.Linq;

using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;

using UnityEngine;

namespace ValviLix.UnityDatabase
{
    public sealed class RuntimeUnityDatabase : IRuntimeUnityDatabase
    {
        private readonly ITable<TableRecord> tablesDatabase;

        public RuntimeUnityDatabase(ITable<TableRecord> tablesDatabase)
        {
            // A null database is logged rather than thrown and the field stays null, so every
            // later lookup returns null or the default value.
            if (tablesDatabase == null)
            {
                Debug.LogError("RuntimeUnityDatabase: invalid value of Tables Database");
            }
            else
            {
                this.tablesDatabase = tablesDatabase;
            }
        }

        private ITable<TRecord> GetTable<TRecord>() where TRecord : IRecord
        {
            if (this.tablesDatabase == null)
            {
                return null;
            }

            ITable<TRecord> result = null;
            // The loop does not stop at a match, so when two tables share a record type the later
            // one is returned. A matching RecordType on a table that is not an ITable of that type
            // gives null.
            foreach (var tableRecord in this.tablesDatabase.Records)
            {
                if (tableRecord != null && tableRecord.Table != null && tableRecord.Table.RecordType == typeof(TRecord))
                {
                    result = tableRecord.Table as ITable<TRecord>;
                }
            }

            return result;
        }

        ITable<TRecord> IRuntimeUnityDatabase.GetTable<TRecord>() {
            return GetTable<TRecord>();
        }

        TRecord IRuntimeUnityDatabase.GetRecord<TRecord>(int recordId)
        {
            var table = GetTable<TRecord>();
            if (table != null)
            {
                return table.GetRecord(recordId);
            }

            return default(TRecord);
        }

        TTable IRuntimeUnityDatabase.GetTableDirectly<TTable>()
        {
            if (this.tablesDatabase == null)
            {
                return default(TTable);
            }

            var tables = this.tablesDatabase.Records.Select(r => r.Table);
            var neededTable = tables.OfType<TTable>();

            return neededTable.FirstOrDefault();
        }
    }
}
