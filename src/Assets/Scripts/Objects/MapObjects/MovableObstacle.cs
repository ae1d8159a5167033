/*
 * Runs an obstacle that is never destroyed: removing it hides it, and after a delay it reappears
 * at another point. DeInit switches it off and clears its current path point. WaitForReCreate then
 * counts down info.minDelay and also waits until ActionsQueueManager has nothing queued or running
 * before it moves to a random point from info.path. SetActive keeps the collider and the animation
 * in step, so a hidden obstacle has no active collider.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using TimeManagerEngine;
    using UnityEngine;

    public class MovableObstacleInfo {
        public List<int> path;
        public float minDelay;
    }

    public class MovableObstacle : Obstacle {

        [SerializeField] private Collider collider;
        [SerializeField] private Animator animator;

        private const string SHOW_ANIMATION_NAME = "zuzuIdle";
        private const string HIDE_ANIMATION_NAME = "zuzuHide";

        public MovableObstacleInfo info;

        private float leftTimeForSpawn;

        public override void Init(ObjectType objType) {
            // Info assigned beforehand is kept. Otherwise every empty path point, shuffled,
            // becomes a candidate, with a 3 second delay.
            if (info == null) {
                info = new MovableObstacleInfo {
                    path = RandomPoints,
                    minDelay = 3f
                };
            }
            base.Init(objType);
        }

        private List<int> RandomPoints {
            get {
                // Sorting by a random key from 0 to 9 shuffles the points. Emptiness is tested
                // only here, once per Init.
                return wqLocalSingletonBehaviour<PathGraph>.I.pathPoints
                                      .OrderBy(p => UnityEngine.Random.Range(0, 10))
                                      .Where(p => p.IsEmprtyPoint)
                                      .Select(p => p.PointID)
                                      .ToList();
            }
        }

        public void SetActive(bool active) {
            collider.enabled = active;
            if (active) {
                animator.Play(SHOW_ANIMATION_NAME);
            }
            else {
                animator.Play(HIDE_ANIMATION_NAME);
            }
        }

        public override bool DeInit(bool destroy = false, float destroyDelay = 0f) {
            wqLocalSingletonBehaviour<GameLogicManager>.I.movableObst();
            SetActive(false);
            objectPathPoint.PointObjects.Clear();
            leftTimeForSpawn = info.minDelay;
            StartCoroutine(WaitForReCreate());
            return false; // do not destroy
        }

        private bool WorkersInAction {
            get { return wqLocalSingletonBehaviour<ActionsQueueManager>.I.actionsInProgress.Count != 0; }
        }

        private bool QueueAction {
            get { return wqLocalSingletonBehaviour<ActionsQueueManager>.I.actionsQueue.Count != 0; }
        }

        private IEnumerator WaitForReCreate() {
            // The timer drops every frame until it is below zero, so minDelay 3 at 60 frames per
            // second takes about 181 frames. While actions are running or queued, the loop goes on
            // even after the time is up.
            while (leftTimeForSpawn >= 0 || WorkersInAction || QueueAction) {
                leftTimeForSpawn -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            int pointId = info.path.RandomElement();
            PathPoint pathPoint = wqLocalSingletonBehaviour<PathGraph>.I.GetPathPointById(pointId);
            transform.position = new Vector3(pathPoint.PointPosition.x, pathPoint.PointPosition.y, transform.position.z);
            ObjectPathPoint = pathPoint;
            SetActive(true);
        }
    }
}
