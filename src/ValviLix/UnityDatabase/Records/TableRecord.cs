using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace ValviLix.UnityDatabase.Records 
{
    /// <summary>
    /// Record for Tables Database
    /// </summary>
    [System.Serializable]
    public sealed class TableRecord : BaseRecord 
    {
        /// <summary>
        /// Prototype for table
        /// </summary>
        [SerializeField]
        private ScriptableObjectTable table;

        /// <summary>
        /// Public Property for referencig Table
        /// </summary>
        public ScriptableObjectTable Table {
            get {
                return table;
            }
        }
    }
}
