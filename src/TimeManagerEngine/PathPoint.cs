/*
 * A node of the level's path graph: its id (-1 for a point made on the fly, such as a work point at
 * the end of a unit's route), its position (z is the layer of the graph) and the objects standing
 * on it. What stands on a point decides whether routes may pass it: obstacles, resources, bees,
 * portals not yet activated and cableway stations not yet repaired block it; an activated portal or
 * a repaired cableway station makes it a place to cross to the paired point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class PathPoint
    {
        private readonly List<BaseObject> pointObjects = new List<BaseObject>();

        public int PointID { get; set; }

        public Vector3 PointPosition { get; set; }

        public List<BaseObject> PointObjects
        {
            get { return pointObjects; }
        }

        public bool IsObstaclePoint
        {
            get
            {
                return pointObjects.Any(a =>
                    a.IsObstacle || a.IsResource || a.IsObst_Bees ||
                    ((a is Portal) && !((Portal)a).Activated) ||
                    ((a is Cableway) && !((Cableway)a).isRestore));
            }
        }

        public bool IsActivatedPortalPoint
        {
            get { return pointObjects.Any(a => (a is Portal) && ((Portal)a).Activated); }
        }

        public bool IsRepairedCablewayPoint
        {
            get { return pointObjects.Any(a => (a is Cableway) && ((Cableway)a).isRestore); }
        }

        public bool IsEmprtyPoint
        {
            get { return pointObjects.Count == 0; }
        }
    }
}
