/*
 * Holds a serialized record list. GetRecord scans it in order and returns the first record with
 * the given Id, and RecordType reports TRecord so the runtime database can match this table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace ValviLix.UnityDatabase.Tables
{
    public abstract class BaseTable<TRecord> : ScriptableObjectTable, ITable<TRecord> where TRecord : class, IRecord  
    {
        [SerializeField]
        private List<TRecord> records = new List<TRecord>();

        public TRecord GetRecord(int id)
        {
            return this.records.FirstOrDefault(r => r.Id == id);
        }

        /// <summary>
        /// Returns the record after the one with this Id, in list order, or null when the Id is
        /// unknown or last. For Ids 5, 9, 2, NextRecord(9) gives record 2.
        /// </summary>
        public TRecord NextRecord(int id) {
            var currenRecord = this.GetRecord(id);
            if (currenRecord == null) {
                return null;
            }

            var index = this.records.IndexOf(currenRecord);
            if(index < 0) {
                return null;
            }

            index++;

            return this.records.ElementAtOrDefault(index);
        }

        public IEnumerable<TRecord> Records
        {
            get
            {
                return records;
            }
        }
        
        public override Type RecordType
        {
            get { return typeof(TRecord); }
        }
    }
}
