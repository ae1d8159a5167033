/*
 * A point reached while PathGraph searches a route: the point, the point it was reached from, the
 * length walked so far and how many blocking points were passed on the way. PNT_NO_WAY is the
 * length of a route that does not exist; it is larger than any real length, so routes sorted by
 * length put it last.
 */
namespace TimeManagerEngine
{
    public class PathPointToFind
    {
        public const float PNT_NO_WAY = float.MaxValue;

        public PathPoint point;
        public PathPointToFind previous;
        public float length;
        public int obstacles;

        public PathPointToFind(PathPoint point, PathPointToFind previous, float length, int obstacles)
        {
            this.point = point;
            this.previous = previous;
            this.length = length;
            this.obstacles = obstacles;
        }

        /// <summary>
        /// Fewer blocking points first, then the shorter length.
        /// </summary>
        public bool IsBetterThan(PathPointToFind other)
        {
            if (obstacles != other.obstacles)
                return obstacles < other.obstacles;
            return length < other.length;
        }
    }
}
