/*
 * Keeps the level's map objects. LoadData makes every object of the level from the prefab listed
 * for its type, places it, gives it its id, level data and path point, inits it and, once all are
 * made, lets the houses make their units. Each object is named after its prefab and its level id.
 * Pre-placed objects are not announced as created, so they count for no task. Paths for the units
 * come from the path graph: from each house whose units do the needed kind of work to the object
 * to work on. When the work on an object is done,
 * HandleWorkFinished does what the action means for the object: a taken resource or removed
 * obstacle goes (announced before it is destroyed), a building place or an upgraded building is
 * replaced by the building made from the next prefab, a broken object is restored, a farm moves
 * to its next state, a portal or a many-step object takes its next step. Whatever is built,
 * restored or grown is announced as created, which is what counts for the level's tasks.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects.MapObjects;
using GnomesGarden.Objects.MapObjects;
using UnityEngine;

namespace TimeManagerEngine
{
    public class ObjectsManager : wqLocalSingletonBehaviour<ObjectsManager>
    {
        /// <summary>
        /// The prefab made for an object type; several types may share one prefab.
        /// </summary>
        [Serializable]
        public class ObjectPrefab
        {
            public ObjectType type;
            public GameObject prefab;
        }

        public List<ObjectPrefab> prefabs = new List<ObjectPrefab>();

        public GameObject prefab_worker;
        public GameObject prefab_worker_girl;
        public GameObject prefab_worker_guy;
        public GameObject prefab_granny;
        public GameObject prefab_mechanic;
        public GameObject prefab_aristocrat;
        public GameObject prefab_fern;
        public GameObject prefab_kraken;

        public wqCustomClip clip_fog_alpha;
        public wqCustomClip clip_fog_scale;

        public List<BaseObject> objectsList = new List<BaseObject>();
        public List<Sheepfold> sheepFolds = new List<Sheepfold>();
        public List<WaterColumn> waterColumnsList = new List<WaterColumn>();
        public List<Wizard> wizards = new List<Wizard>();
        public List<Fireman> firemans = new List<Fireman>();

        public GameObject GetPrefab(ObjectType type)
        {
            return prefabs.Find(p => p.type == type).prefab;
        }

        public void LoadData(List<LDObject> objects)
        {
            foreach (LDObject ldObject in objects)
            {
                ObjectType type = (ObjectType)GameConsts.UpdateObjType(ldObject.type);
                GameObject prefab = GetPrefab(type);

                Vector3 position = new Vector3(ldObject.pos_x, ldObject.pos_y, transform.position.z + (ldObject.pos_y * 0.0001f));
                GameObject go = Instantiate(prefab, position, prefab.transform.rotation);
                go.transform.parent = transform;
                go.name = prefab.name + "_" + ldObject.id;

                // A leaves effect spot carries no map object; it only has to stand there.
                BaseObject obj = go.GetComponent<BaseObject>();
                if (obj == null)
                    continue;

                obj.ObjectID = ldObject.id;
                obj.additionalInfo_1 = ldObject.additionalInfo_1;
                obj.additionalInfo_2 = ldObject.additionalInfo_2;
                obj.spawnPoint = ldObject.spawnPoint != null
                    ? new Vector3(ldObject.spawnPoint.x, ldObject.spawnPoint.y, ldObject.spawnPoint.z)
                    : Vector3.zero;
                obj.ObjectPathPoint = PathGraph.I.GetPathPointById(ldObject.object_pointId);
                obj.Init(type);

                if (obj is WaterColumn)
                    waterColumnsList.Add((WaterColumn)obj);
                objectsList.Add(obj);
            }

            foreach (House house in objectsList.OfType<House>())
                house.InitWorkers();
        }

        /// <summary>
        /// Destroys the level's objects and units as they are, without DeInit. The level's objects
        /// are the manager's children (LoadData and replacements put them there, a caught sheep
        /// goes beside its obstacle); the units stand apart and are found through their houses.
        /// </summary>
        public void ClearAll()
        {
            foreach (House house in objectsList.OfType<House>())
            {
                foreach (Unit unit in house.workers)
                    DestroyImmediate(unit.gameObject);
            }

            foreach (Transform child in transform.Cast<Transform>().ToList())
                DestroyImmediate(child.gameObject);

            objectsList.Clear();
            sheepFolds.Clear();
            waterColumnsList.Clear();
            wizards.Clear();
            firemans.Clear();
        }

        /// <summary>
        /// True when every kind of unit in <paramref name="workers"/> can walk to the object from
        /// at least one of its houses without passing anything that blocks the way.
        /// </summary>
        public bool PathExists(BaseObject obj, ResourcesAmount workers)
        {
            foreach (ResourceType workerType in workers.WorkersTypes)
            {
                if (!GetPathesToPerformAction(obj, new List<ResourceType> { workerType }, false).Any())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The route from every house whose units are of one of <paramref name="workersTypes"/> to
        /// the object, keyed by route. Houses with no way are left out; routes that pass blocking
        /// points are found only when <paramref name="throughObstacles"/> is set.
        /// </summary>
        public Dictionary<PathInfo, House> GetPathesToPerformAction(BaseObject target, List<ResourceType> workersTypes, bool throughObstacles)
        {
            Dictionary<PathInfo, House> pathes = new Dictionary<PathInfo, House>();
            foreach (House house in objectsList.OfType<House>())
            {
                if (!workersTypes.Contains(house.workerType))
                    continue;

                PathInfo path = PathGraph.I.CalculatePath(house.ObjectPathPoint, target.ObjectPathPoint, throughObstacles);
                if (path.length != PathPointToFind.PNT_NO_WAY)
                    pathes.Add(path, house);
            }
            return pathes;
        }

        /// <summary>
        /// Called when all the units needed have arrived: the object takes no clicks while it is
        /// worked on (WorkFinished enables it again).
        /// </summary>
        public void HandleWorkStarted(BaseMapObject obj, ActionType action)
        {
            obj.uiItem.enabled = false;
        }

        /// <summary>
        /// Called by the last unit to finish, before the units take their reward.
        /// </summary>
        public void HandleWorkFinished(BaseMapObject obj, ActionType action)
        {
            switch (action)
            {
                case ActionType.Act_Res_Take:
                case ActionType.Act_Obst_Remove:
                    RemoveObject(obj);
                    break;
                case ActionType.Act_Obj_Build:
                    BuildObject(obj);
                    break;
                case ActionType.Act_Obj_Upgrade:
                    UpgradeObject(obj);
                    break;
                case ActionType.Act_Obj_Work:
                    WorkOnObject(obj);
                    break;
                case ActionType.Act_Movable_Catch:
                    // The unit sends the sheep to the fold, and the sheep obstacle goes.
                    objectsList.Remove(obj);
                    break;
            }
        }

        private void RemoveObject(BaseMapObject obj)
        {
            // The market trades and stays.
            if (obj.IsHall)
                return;

            // A troll counts for its task itself when it goes (BaseObject.DeInit).
            if (!obj.IsTroll)
                GameLogicManager.I.BeforeObjectDestroyed(obj);

            // An opened fern stays where it is, out of the way.
            if (obj.IsFern)
            {
                Obstacle fern = (Obstacle)obj;
                if (!fern.IsOpened)
                    fern.FernOpened();
                return;
            }

            if (obj.DeInit(true))
                objectsList.Remove(obj);
        }

        private void BuildObject(BaseMapObject obj)
        {
            if (obj.IsBuildingPlace)
            {
                ReplaceObject(obj, ((BuildingArea)obj).objToBuild);
                return;
            }

            // Both halves of a portal step up together; the pair counts for its task itself.
            if (obj is Portal)
            {
                ((Portal)obj).NextStep();
                return;
            }

            if (obj is DeadTree)
                ((DeadTree)obj).Restore();
            else if (obj is GardenTree)
                ((GardenTree)obj).SetState(GardenTree.State.sprout);
            else if (obj is Stoneheadge)
                ((Stoneheadge)obj).Restore();
            else if (obj is MagicTree)
                ((MagicTree)obj).Restore();
            else if (obj is Beehives)
            {
                ((Beehives)obj).Restore();
                // The bees go home to the hive and free the way.
                foreach (Bees bees in objectsList.OfType<Bees>())
                {
                    bees.HideBees();
                    bees.DeInit();
                }
            }
            else if (obj is FishNet)
                ((FishNet)obj).Restore();
            else if (obj is Tower)
                ((Tower)obj).Restore();
            else if (obj is Wharf)
                ((Wharf)obj).Restore();
            else if (obj is Statue)
                ((Statue)obj).Restore();
            else if (obj is Castle)
                ((Castle)obj).Restore();
            else if (obj is Altar)
                ((Altar)obj).Restore();
            else if (obj is Cableway)
                ((Cableway)obj).Restore();
            else if (obj is WaterColumn)
                ((WaterColumn)obj).Restore();
            else if (obj is HighGradableObject)
                ((HighGradableObject)obj).Upgrade();

            GameLogicManager.I.AfterObjectCreated(obj);
        }

        private void UpgradeObject(BaseMapObject obj)
        {
            if (obj is Farm)
            {
                ((Farm)obj).Restore();
                GameLogicManager.I.AfterObjectCreated(obj);
                return;
            }

            if (obj is GardenTree)
            {
                ((GardenTree)obj).SetState(GardenTree.State.tree);
                GameLogicManager.I.AfterObjectCreated(obj);
                return;
            }

            ReplaceObject(obj, GameConsts.GetUpgradeType(obj.ObjectType));
        }

        private void WorkOnObject(BaseMapObject obj)
        {
            if (obj is Farm)
            {
                Farm farm = (Farm)obj;
                farm.NextState();
                farm.InitFarm();
            }
            else if (obj is WaterColumn)
            {
                ((WaterColumn)obj).Activate();
            }
            else if (obj is Portal)
            {
                ((Portal)obj).NextStep();
            }
            else if (obj is HighGradableObject)
            {
                ((HighGradableObject)obj).Upgrade();
                GameLogicManager.I.AfterObjectCreated(obj);
            }
        }

        /// <summary>
        /// Puts the building made from the prefab of <paramref name="newType"/> where
        /// <paramref name="oldObject"/> stands, with its id, level data and path point. A new house
        /// takes over the old house's units, a new production building the product lying at the
        /// old one. The old object goes without being announced: only the new one counts.
        /// </summary>
        private void ReplaceObject(BaseMapObject oldObject, ObjectType newType)
        {
            GameObject prefab = GetPrefab(newType);
            GameObject go = Instantiate(prefab, oldObject.transform.position, prefab.transform.rotation);
            go.transform.parent = transform;
            go.name = prefab.name + "_" + oldObject.ObjectID;

            BaseMapObject newObject = go.GetComponent<BaseMapObject>();
            newObject.ObjectID = oldObject.ObjectID;
            newObject.additionalInfo_1 = oldObject.additionalInfo_1;
            newObject.additionalInfo_2 = oldObject.additionalInfo_2;
            newObject.spawnPoint = oldObject.spawnPoint;
            newObject.ObjectPathPoint = oldObject.ObjectPathPoint;
            newObject.Init(newType);

            if (newObject is House)
                ((House)newObject).InitWorkers(oldObject as House);

            ProductionBuilding oldBuilding = oldObject as ProductionBuilding;
            if (oldBuilding != null && oldBuilding.product != null)
            {
                oldBuilding.product.transform.parent = newObject.transform;
                ((ProductionBuilding)newObject).product = oldBuilding.product;
            }

            oldObject.DeInit(true);
            objectsList.Remove(oldObject);
            objectsList.Add(newObject);
            if (oldObject is Sheepfold)
                sheepFolds.Remove((Sheepfold)oldObject);

            GameLogicManager.I.AfterObjectCreated(newObject);
        }
    }
}
