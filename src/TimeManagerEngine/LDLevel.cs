/*
 * Root object of a level file, with one member per section of the JSON. The constructor creates
 * every child, so a fresh or partially specified level has no null members. Clear empties the
 * sections in place. LevelDataManager replaces the whole instance on every load, so Clear there
 * only affects the old one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDLevel
    {
        public LDStartCondition start_condition { get; set; }
        public LDEndCondition end_condition { get; set; }
        public List<LDTask> level_tasks { get; set; }
        public List<LDGridCell> grid_cells { get; set; }
        public List<LDPathPoint> path_points { get; set; }
        public List<LDPathJoint> path_joints { get; set; }
        public List<LDObject> objects { get; set; }
        public List<LDEnvObject> env_objects { get; set; }
        public List<LDEnemyInfo> enemies { get; set; }
        public LDLevel()
        {
            start_condition = new LDStartCondition();
            end_condition = new LDEndCondition();
            level_tasks = new List<LDTask>();
            grid_cells = new List<LDGridCell>();
            path_points = new List<LDPathPoint>();
            path_joints = new List<LDPathJoint>();
            objects = new List<LDObject>();
            env_objects = new List<LDEnvObject>();
            enemies = new List<LDEnemyInfo>();
        }

        /// <summary>
        /// Lists are emptied in place, while start_condition.Clear swaps in a new boost list.
        /// </summary>
        public void Clear()
        {
            start_condition.Clear();
            end_condition.Clear();
            level_tasks.Clear();
            grid_cells.Clear();
            path_points.Clear();
            path_joints.Clear();
            objects.Clear();
            env_objects.Clear();
            enemies.Clear();
        }
    }
}
