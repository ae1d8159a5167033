/*
 * Database record that pairs an environment type with a prefab; both are set in serialized data
 * and exposed read-only.
 */
using System;
using ValviLix.UnityDatabase.Records;
using TimeManagerEngine;
using UnityEngine;

namespace GnomesGarden.Data
{
    /// <summary>
    /// Serializable so that the record's fields can be stored and loaded with its table.
    /// </summary>
    [Serializable]
    public sealed class AnimatedEnvObjectRecord : BaseRecord
    {
        [SerializeField]
        private EnvironmentType objectType;
        [SerializeField]
        private GameObject prefab;

        public EnvironmentType ObjectType
        {
            get
            {
                return this.objectType;
            }
        }

        public GameObject Prefab
        {
            get
            {
                return this.prefab;
            }
        }
    }
}
