/*
 * Names, by id, one map object listed in an enemy's start conditions.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDEnemyObjectToRemove
    {
        public int obj_id { get; set; }
    }
}
