/*
 * Brings the level's enemies (gremlins and chests) onto the map. LoadData turns each level entry
 * into an EnemyInfo whose path points are the path graph's own points. An enemy appears once every
 * map object listed in its start conditions has been removed and then its delay has passed, both
 * counted in game time; it is made from the gremlin or chest prefab, given its info and placed on
 * its first path point. The manager raises the gremlin events: created, gone, and the achievement
 * when a wizard has driven a gremlin away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class EnemyManager : wqLocalSingletonBehaviour<EnemyManager>
    {
        public class EnemyPathPoint
        {
            public PathPoint point;
            public float delay;
            public bool isOneShot;
        }

        public class EnemyPath
        {
            public List<EnemyPathPoint> points = new List<EnemyPathPoint>();
        }

        public class EnemyInfo
        {
            public EnemyPath path;
        }

        private class WaitingEnemy
        {
            public EnemyInfo info;
            public ObjectType objectType;
            public List<int> objectsToRemove;
            public float delayLeft;
        }

        [SerializeField]
        private Gremlin prefab_gremlin;
        [SerializeField]
        private Chest prefab_chest;

        public event Action<Gremlin> gremlinWasCreated_event;
        public event Action gremlinWasDestroied_event;
        public event Action gremlinAchievement;

        private readonly List<WaitingEnemy> waitingEnemies = new List<WaitingEnemy>();
        private readonly List<int> removedObjectIds = new List<int>();
        private readonly List<BaseMoveableObject> enemies = new List<BaseMoveableObject>();
        private bool objectEventAssociated;

        public void LoadData(List<LDEnemyInfo> enemiesData)
        {
            foreach (LDEnemyInfo data in enemiesData)
            {
                EnemyInfo info = new EnemyInfo { path = new EnemyPath() };
                foreach (LDEnemyPathPoint p in data.path.points)
                {
                    info.path.points.Add(new EnemyPathPoint
                    {
                        point = PathGraph.I.GetPathPointById(p.globalPathPoint_id),
                        delay = p.delay,
                        isOneShot = p.isOneShot
                    });
                }

                List<int> objectsToRemove = new List<int>();
                foreach (LDEnemyObjectToRemove obj in data.conditions.objectsToRemove)
                {
                    objectsToRemove.Add(obj.obj_id);
                }

                waitingEnemies.Add(new WaitingEnemy
                {
                    info = info,
                    objectType = (ObjectType)data.objectType,
                    objectsToRemove = objectsToRemove,
                    delayLeft = data.delay
                });
            }

            objectEventAssociated = true;
            GameLogicManager.I.event_beforeObjectDestroyed += HandleObjectDestroyed;
        }

        public void ClearAll()
        {
            foreach (BaseMoveableObject enemy in enemies.ToArray())
            {
                if (enemy != null)
                    Destroy(enemy.gameObject);
            }
            enemies.Clear();
            waitingEnemies.Clear();
            removedObjectIds.Clear();
            ReleaseObjectEvent();
        }

        public void HandleEnemyDestroyed(Chest chest)
        {
            enemies.Remove(chest);
        }

        public void HandleEnemyDestroyed(Gremlin gremlin, bool isWaitingForWizard)
        {
            if (!enemies.Remove(gremlin))
                return;

            if (gremlinWasDestroied_event != null)
                gremlinWasDestroied_event();

            // The gremlin was waiting for the wizard that has now driven it away.
            if (isWaitingForWizard && gremlinAchievement != null)
                gremlinAchievement();
        }

        public override void DoDestroy()
        {
            ReleaseObjectEvent();
            base.DoDestroy();
        }

        private void ReleaseObjectEvent()
        {
            if (objectEventAssociated && GameLogicManager.Inited)
                GameLogicManager.I.event_beforeObjectDestroyed -= HandleObjectDestroyed;
            objectEventAssociated = false;
        }

        /// <summary>
        /// Counts a map object as removed only when it really goes, with the same exceptions as
        /// the level tasks: a multi-stage obstacle before its last stage and a waterlily that
        /// turns into a kraken stay on the map.
        /// </summary>
        private void HandleObjectDestroyed(BaseObject obj)
        {
            if (obj.IsWaterlily && obj.additionalInfo_1 == 1)
                return;
            if (obj.ObjectType == ObjectType.Obst_multi_stage && !(obj as Obstacle).ReadyToDestroy)
                return;

            removedObjectIds.Add(obj.ObjectID);
        }

        private void Update()
        {
            // Enemies come only while game time runs, never during the start message or a pause.
            float delta = AppTimer.I.gameDTime;
            if (delta <= 0f)
                return;

            foreach (WaitingEnemy waiting in waitingEnemies.ToArray())
            {
                if (!waiting.objectsToRemove.TrueForAll(id => removedObjectIds.Contains(id)))
                    continue;

                waiting.delayLeft -= delta;
                if (waiting.delayLeft <= 0f)
                {
                    waitingEnemies.Remove(waiting);
                    Spawn(waiting);
                }
            }
        }

        private void Spawn(WaitingEnemy waiting)
        {
            if (waiting.objectType == ObjectType.kObject_Enemy_Gremlin)
            {
                Gremlin gremlin = Instantiate(prefab_gremlin);
                gremlin.info = waiting.info;
                Place(gremlin, waiting);

                if (gremlinWasCreated_event != null)
                    gremlinWasCreated_event(gremlin);
            }
            else
            {
                Chest chest = Instantiate(prefab_chest);
                chest.info = waiting.info;
                Place(chest, waiting);
            }
        }

        /// <summary>
        /// Init runs before the enemy's Start, which walks the info's path.
        /// </summary>
        private void Place(BaseMoveableObject enemy, WaitingEnemy waiting)
        {
            enemy.Init(waiting.objectType);
            List<EnemyPathPoint> points = waiting.info.path.points;
            if (points.Count > 0)
            {
                Vector3 position = points[0].point.PointPosition;
                position.z = BaseMoveableObject.WorkersLayer.z;
                enemy.transform.position = position;
                enemy.ObjectPathPoint = points[0].point;
            }
            enemies.Add(enemy);
        }
    }
}
