/*
 * One level task from JSON: a task type code and an amount.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDTask
    {
        public int task_type { get; set; }
        public int task_amount { get; set; }
    }
}
