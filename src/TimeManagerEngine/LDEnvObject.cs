/*
 * An environment object from level JSON: id, type code and 2D position, passed to
 * EnvironmentManager.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDEnvObject
    {
        public int id { get; set; }
        public int type { get; set; }
        public float pos_x { get; set; }
        public float pos_y { get; set; }
    }
}
