/*
 * A path graph node: an id and a 2D position, loaded into PathGraph.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDPathPoint
    {
        public int id { get; set; }
        public float pos_x { get; set; }
        public float pos_y { get; set; }
    }
}
