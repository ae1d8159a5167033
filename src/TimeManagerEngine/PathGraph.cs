/*
 * The level's path graph. LoadData makes one PathPoint per level point, at the point's x and y on
 * the graph's own layer (its z), and joins the two points of every joint both ways. CalculatePath
 * finds the shortest route between two points by the distance between them (Dijkstra). Points
 * that block the way are never crossed unless the route is searched through obstacles; then the
 * route passing the fewest of them is taken and marked ContainsObstacle. The start and the end
 * point never block: the end is where the work is, often the obstacle itself. Two activated
 * portals of one pair are joined at no cost (the unit is teleported), and two repaired stations of
 * one cableway are joined by the length of the rope.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class PathGraph : wqLocalSingletonBehaviour<PathGraph>
    {
        public List<PathPoint> pathPoints = new List<PathPoint>();

        private readonly Dictionary<PathPoint, List<PathPoint>> joints = new Dictionary<PathPoint, List<PathPoint>>();

        public void LoadData(List<LDPathPoint> points, List<LDPathJoint> pathJoints)
        {
            foreach (LDPathPoint ldPoint in points)
            {
                PathPoint point = new PathPoint();
                point.PointID = ldPoint.id;
                point.PointPosition = new Vector3(ldPoint.pos_x, ldPoint.pos_y, transform.position.z);
                pathPoints.Add(point);
                joints.Add(point, new List<PathPoint>());
            }

            foreach (LDPathJoint joint in pathJoints)
            {
                PathPoint point1 = GetPathPointById(joint.point_id01);
                PathPoint point2 = GetPathPointById(joint.point_id02);
                joints[point1].Add(point2);
                joints[point2].Add(point1);
            }
        }

        public void ClearAll()
        {
            pathPoints.Clear();
            joints.Clear();
        }

        public PathPoint GetPathPointById(int id)
        {
            return pathPoints.Find(p => p.PointID == id);
        }

        /// <summary>
        /// The route starts with <paramref name="from"/> and ends with <paramref name="to"/>, so it
        /// holds two points even when they are the same. When there is no way it holds only
        /// <paramref name="from"/> and its length is PathPointToFind.PNT_NO_WAY.
        /// </summary>
        public PathInfo CalculatePath(PathPoint from, PathPoint to, bool throughObstacles = false)
        {
            PathInfo path = new PathInfo();
            if (from == to)
            {
                path.Add(from);
                path.Add(to);
                return path;
            }

            Dictionary<PathPoint, List<KeyValuePair<PathPoint, float>>> crossings = GetCrossings();
            Dictionary<PathPoint, PathPointToFind> reached = new Dictionary<PathPoint, PathPointToFind>();
            HashSet<PathPoint> done = new HashSet<PathPoint>();
            List<PathPointToFind> open = new List<PathPointToFind>();

            PathPointToFind start = new PathPointToFind(from, null, 0f, 0);
            reached.Add(from, start);
            open.Add(start);

            PathPointToFind found = null;
            while (open.Count > 0)
            {
                PathPointToFind current = open[0];
                foreach (PathPointToFind candidate in open)
                {
                    if (candidate.IsBetterThan(current))
                        current = candidate;
                }
                open.Remove(current);
                done.Add(current.point);

                if (current.point == to)
                {
                    found = current;
                    break;
                }

                List<KeyValuePair<PathPoint, float>> nextPoints = new List<KeyValuePair<PathPoint, float>>();
                foreach (PathPoint joined in joints[current.point])
                    nextPoints.Add(new KeyValuePair<PathPoint, float>(joined, Vector3.Distance(current.point.PointPosition, joined.PointPosition)));
                if (crossings.ContainsKey(current.point))
                    nextPoints.AddRange(crossings[current.point]);

                foreach (KeyValuePair<PathPoint, float> next in nextPoints)
                {
                    if (done.Contains(next.Key))
                        continue;

                    int obstacles = current.obstacles;
                    if (next.Key != to && next.Key.IsObstaclePoint)
                    {
                        if (!throughObstacles)
                            continue;
                        obstacles++;
                    }

                    PathPointToFind step = new PathPointToFind(next.Key, current, current.length + next.Value, obstacles);
                    PathPointToFind known;
                    if (!reached.TryGetValue(next.Key, out known))
                    {
                        reached.Add(next.Key, step);
                        open.Add(step);
                    }
                    else if (step.IsBetterThan(known))
                    {
                        open.Remove(known);
                        reached[next.Key] = step;
                        open.Add(step);
                    }
                }
            }

            if (found == null)
            {
                path.Add(from);
                path.length = PathPointToFind.PNT_NO_WAY;
                return path;
            }

            for (PathPointToFind step = found; step != null; step = step.previous)
                path.Insert(0, step.point);
            path.length = found.length;
            path.ContainsObstacle = found.obstacles > 0;
            return path;
        }

        /// <summary>
        /// Ways between points that are not joints: the other portal of an activated pair (same
        /// additionalInfo_2) and the other station of a repaired cableway (same additionalInfo_1).
        /// </summary>
        private Dictionary<PathPoint, List<KeyValuePair<PathPoint, float>>> GetCrossings()
        {
            Dictionary<PathPoint, List<KeyValuePair<PathPoint, float>>> crossings = new Dictionary<PathPoint, List<KeyValuePair<PathPoint, float>>>();
            List<KeyValuePair<PathPoint, BaseObject>> portals = new List<KeyValuePair<PathPoint, BaseObject>>();
            List<KeyValuePair<PathPoint, BaseObject>> cableways = new List<KeyValuePair<PathPoint, BaseObject>>();

            foreach (PathPoint point in pathPoints)
            {
                if (point.IsActivatedPortalPoint)
                    portals.Add(new KeyValuePair<PathPoint, BaseObject>(point, point.PointObjects.First(a => (a is Portal) && ((Portal)a).Activated)));
                if (point.IsRepairedCablewayPoint)
                    cableways.Add(new KeyValuePair<PathPoint, BaseObject>(point, point.PointObjects.First(a => (a is Cableway) && ((Cableway)a).isRestore)));
            }

            foreach (KeyValuePair<PathPoint, BaseObject> portal in portals)
            {
                foreach (KeyValuePair<PathPoint, BaseObject> other in portals)
                {
                    if (other.Key != portal.Key && other.Value.additionalInfo_2 == portal.Value.additionalInfo_2)
                        AddCrossing(crossings, portal.Key, other.Key, 0f);
                }
            }

            foreach (KeyValuePair<PathPoint, BaseObject> station in cableways)
            {
                foreach (KeyValuePair<PathPoint, BaseObject> other in cableways)
                {
                    if (other.Key != station.Key && other.Value.additionalInfo_1 == station.Value.additionalInfo_1)
                        AddCrossing(crossings, station.Key, other.Key, Vector3.Distance(station.Key.PointPosition, other.Key.PointPosition));
                }
            }

            return crossings;
        }

        private void AddCrossing(Dictionary<PathPoint, List<KeyValuePair<PathPoint, float>>> crossings, PathPoint from, PathPoint to, float length)
        {
            if (!crossings.ContainsKey(from))
                crossings.Add(from, new List<KeyValuePair<PathPoint, float>>());
            crossings[from].Add(new KeyValuePair<PathPoint, float>(to, length));
        }
    }
}
