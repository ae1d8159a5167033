/*
 * One action's resource entry from JSON, keyed by name and type code. It holds food, wood, stone,
 * gem, coins and time, and counts of workers, firemen, wizards and humorists.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class ODActionResources
    {
        public string name { get; set; }
        public int type { get; set; }

        public int food { get; set; }
        public int wood { get; set; }
        public int stone { get; set; }
        public int gem { get; set; }
        public int worker { get; set; }
        public int fireman { get; set; }
        public int wizard { get; set; }
        public int humorist { get; set; }
        public int time { get; set; }
        public int coins { get; set; }
    }
}
