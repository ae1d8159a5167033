using UnityEngine;

namespace ValviLix.UnityDatabase.Records
{
    /// <summary>
    /// All records should inherit from this type
    /// If you want to define other type of Id, just define setter and getter
    /// </summary>
    [System.Serializable]
    public abstract class BaseRecord : IRecord
    {
        /// <summary>
        /// Unique records id
        /// </summary>
        [SerializeField]
        private int id = -1;
        
        public int Id 
        { 
            get 
            { 
                return id; 
            } 
        }
    }
}
