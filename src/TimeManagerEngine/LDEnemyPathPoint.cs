/*
 * One stop on an enemy path: a global path point id, a delay and a one-shot flag.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
	public class LDEnemyPathPoint
	{
		public int globalPathPoint_id { get; set; }
		public int delay { get; set; }
		public bool isOneShot { get; set; }

	}

}
