/*
 * One enemy entry from the level JSON, passed to EnemyManager: id, path, object type, start
 * conditions and delay.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace TimeManagerEngine
{
	public class LDEnemyInfo
	{

		public int id { get; set; }
		public LDEnemyPath path { get; set; }

		/// <summary>
		/// A public field rather than a property; Newtonsoft reads public fields as well, so it is
		/// filled the same way.
		/// </summary>
		public int objectType;

		public LDEnemyStartConditions conditions { get; set; }

		public int delay { get; set; }

		public LDEnemyInfo()
        {
            path = new LDEnemyPath();
            conditions = new LDEnemyStartConditions();
        }
	}
}
