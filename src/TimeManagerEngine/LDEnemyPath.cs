/*
 * An enemy's list of path points; the constructor starts it empty, so a path missing from the JSON
 * is not null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDEnemyPath
    {
        public List<LDEnemyPathPoint> points { get; set; }
        public LDEnemyPath()
        {
            points = new List<LDEnemyPathPoint>();
        }


    }

}
