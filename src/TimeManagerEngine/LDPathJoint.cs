/*
 * An edge of the path graph joining the two points whose ids it names.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDPathJoint
    {
        public int id { get; set; }
        public int point_id01 { get; set; }
        public int point_id02 { get; set; }
    }
}
