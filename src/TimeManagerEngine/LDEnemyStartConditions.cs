/*
 * Enemy start conditions: the objects to remove, in a list the constructor creates empty so that
 * omitted JSON leaves no null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDEnemyStartConditions
	{
        public List<LDEnemyObjectToRemove> objectsToRemove { get; set; }

        public LDEnemyStartConditions()
        {
            objectsToRemove = new List<LDEnemyObjectToRemove>();
        }
	}
}
