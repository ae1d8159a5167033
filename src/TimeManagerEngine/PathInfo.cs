/*
 * A route through the path graph: its points from the start to the end, the length walked along
 * them, and whether it passes a point that blocks the way (only a route searched through obstacles
 * can). A route that cannot be walked has length PathPointToFind.PNT_NO_WAY.
 */
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class PathInfo : List<PathPoint>
    {
        /// <summary>
        /// Distance between the centres of two neighbouring hex cells.
        /// </summary>
        public const float HEX_SIZE = 80f;

        public float length;

        public bool ContainsObstacle;

        public PathInfo()
        {
        }

        public PathInfo(PathInfo other) : base(other)
        {
            length = other.length;
            ContainsObstacle = other.ContainsObstacle;
        }
    }
}
