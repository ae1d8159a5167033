/*
 * Lazily builds one shared runtime database from the TablesDatabase asset in Resources on first
 * access. If that asset is missing or of another type, the database logs an error and is still
 * cached, with no retry.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace ValviLix.UnityDatabase
{
    /// <summary>
    /// This is entry point to Database at runtime.
    /// </summary>
    public static class UDB
    {
        private static IRuntimeUnityDatabase runtimeUnityDatabase;

        public static IRuntimeUnityDatabase RuntimeInstance
        {
            get
            {
                if (runtimeUnityDatabase == null)
                {
                    runtimeUnityDatabase = new RuntimeUnityDatabase(LoadTablesDatabase());
                }
                return runtimeUnityDatabase;
            }
        }

        private static TablesDatabase LoadTablesDatabase() {
            return Resources.Load("TablesDatabase") as TablesDatabase;
        }
    }
}
