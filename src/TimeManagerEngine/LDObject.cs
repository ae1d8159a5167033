/*
 * Shapes for the map objects a level file lists; ObjectsManager.LoadData receives the list. Each
 * object has an id, type code, position, path point id, two integer extras, a string payload and a
 * spawn point.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    /// <summary>
    /// With no parameterless constructor, Newtonsoft fills x, y and z through this constructor by
    /// parameter name.
    /// </summary>
    public class JsonVector3
    {
        public float x { get; set; }
        public float y { get; set; }
        public float z { get; set; }

        public JsonVector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
    public class LDObject
    {
        public int id { get; set; }
        public int type { get; set; }
        public float pos_x { get; set; }
        public float pos_y { get; set; }
        public int object_pointId { get; set; }
        public int additionalInfo_1 { get; set; }
        public int additionalInfo_2 { get; set; }
        public string payload { get; set; }
        /// <summary>
        /// Stays null when the JSON omits it, since nothing here creates it.
        /// </summary>
        public JsonVector3 spawnPoint { get; set; }
    }
}
