/*
 * Holds a level's end-condition numbers from the JSON, a total and three amounts, all zero until
 * set; TaskManager.LoadData receives it.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
	public class LDEndCondition
	{
		public int end_condition_total { get; set; }
		public int end_condition_amount03 { get; set; }
		public int end_condition_amount02 { get; set; }
		public int end_condition_amount01 { get; set; }

		public LDEndCondition()
		{
			Clear();
		}

		/// <summary>
		/// Обнуляет параметры конечного состояния
		/// </summary>
		public void Clear()
		{
			end_condition_total = 0;
			end_condition_amount03 = 0;
			end_condition_amount02 = 0;
			end_condition_amount01 = 0;
		}
	}
}
