using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace ValviLix.UnityDatabase.Tables 
{
    public abstract class ScriptableObjectTable : ScriptableObject 
    {
        /*
         * ScriptableObjectTable Supports Non Generic type of table.
         * In some cases it is more simple to subscribe to this cast of data model 
         */
        public abstract Type RecordType { get; }
    }
}
