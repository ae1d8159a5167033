/*
 * A map unit walks to a work target, runs a timed work coroutine, collects a reward and goes home,
 * building on the moveable base class. StartRunToWorkObject builds a path that ends at a reserved
 * work point. OnWorkObjectReached looks up the action time and starts AnimateWork, which calls
 * OnWorkComplete. OnWorkComplete builds currReward and then either sends the unit home or idles it
 * and schedules a delayed return. OnReturnedToHouse hands the reward to the player unless coins
 * were already credited. Stun takes two calls in order: StopBeforeStun pauses the unit and saves
 * its animation, and DoStun later restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Objects.MapObjects;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Unit : BaseMoveableObject
    {

        [Header("Unit Fields")]
        public GameObject effect_stun;
        public GameObject effect_speedBoost;
        public GameObject effect_slowDown;
        public ResourceType unitType;
        public bool isGardener = false;
        [HideInInspector]
        public WorkPoint workPoint = null;
        public House objectHouse;
        public bool needToStopWork = false;
        public bool objectToWorkHaveAnimation = false;

        /// <summary>
        /// Tool and prop objects shown during work animations. Subclasses fill this list, and every
        /// entry is hidden when a new run starts or animation objects are reset.
        /// </summary>
        protected List<GameObject> animationRelatedObjects = new List<GameObject>();

        /// <summary>
        /// Cleared while the unit runs to work or escorts a sheep, and set again when work
        /// completes or the unit reaches home. DoStun reads it to decide whether to resume walking
        /// home.
        /// </summary>
        protected bool isFree = true;
        public bool IsFree { get { return isFree; } }


        public bool needToReturnHomeAfterWork = false;
        public ResourcesAmount currReward = new ResourcesAmount();
        public ActionType currentAction = ActionType.Act_None;

        public bool isAtHome = false;

        public bool isStunned = false;

        public WorkPanel currWorkPanel = null;

        /// <summary>
        /// Animator state hash and normalized time saved when game time stops. A hash of -1 means
        /// nothing is saved, so a resume without an earlier stop replays nothing.
        /// </summary>
        protected int prevAnimNameHash = -1;
        protected float prevAnimTime = 0.0f;
        /// <summary>
        /// Raised at the end of OnReturnedToHouse, after the house has been notified and the reward
        /// handed over.
        /// </summary>
        public event Action unitReturnedHome_event;
        protected override void Start()
        {
            base.Start();
            if (effect_stun)
            {
                effect_stun.SetActive(false);
            }
            // The boosts table may be null here, so the speed effect follows the movement-speed
            // boost only when the table exists.
            if (effect_speedBoost && BoostsManager.I.boosts != null)
            {
                effect_speedBoost.SetActive(BoostsManager.I.boosts[BoostsManager.BoostType.MovementSpeed].isWorking);
            }
            if (effect_slowDown)
            {
                effect_slowDown.SetActive(false);
            }

            // HandleGameTimeScaleChanged freezes the animator when game time stops and restores it
            // when time resumes.
            AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
        }

        /// <summary>
        /// Replaces the last point of the base path with the free work point closest to the
        /// second-to-last point. Any work point this unit held before is released, and the new one
        /// is reserved. For a base path A, B, C the result is A, B, W, with W chosen near B.
        /// Indexing Count - 2 requires the base path to hold at least two points.
        /// </summary>
        protected override PathInfo GetPathToObject(BaseObject obj)
        {
            PathInfo rez = base.GetPathToObject(obj);
            if (workPoint != null && workPoint.CurrentWorker == this)
            {
                workPoint.CurrentWorker = null;
            }
            this.workPoint = obj.GetClosestFreeWorkPoint(rez[rez.Count - 2].PointPosition);
            rez.RemoveAt(rez.Count - 1);
            AddWorkPointToPath(rez, this.workPoint);
            this.workPoint.CurrentWorker = this;
            return rez;
        }

        /// <summary>
        /// Appends the work point's visual position as a path point with PointID -1. Its z is
        /// copied from the first path point, so the final leg keeps the path's depth.
        /// </summary>
        protected void AddWorkPointToPath(PathInfo aPath, WorkPoint aWorkPoint)
        {
            PathPoint pt = new PathPoint();
            pt.PointID = -1;
            Vector3 currPos = aWorkPoint.visualPoint.position;
            currPos.z = aPath[0].PointPosition.z;
            pt.PointPosition = currPos;
            aPath.Add(pt);
        }

        public virtual void StartRunToWorkObject(BaseObject objTowork)
        {
            // Cancels a delayed return home left pending by OnWorkComplete, so it cannot pull the
            // unit off this new job.
            Schedule.RemoveAction(RunToHouse);
            animationRelatedObjects.Do(a => a.SetActive(false));
            target = objTowork;
            curPath = GetPathToObject(target);
            RunToWorkObject(OnWorkObjectReached);
        }

        /// <summary>
        /// Reports the finished work, builds currReward and decides where the unit goes next. An
        /// obstacle created by an altar yields one unit of the resource that matches the target's
        /// type. An obstacle with another creator yields that creator's production reward. Anything
        /// else yields the action reward, except that building yields nothing here. A
        /// RewardMultiplier above 1 scales stone, food, wood and gem but not coins, so a multiplier
        /// of 3 turns 2 wood into 6.
        /// </summary>
        protected virtual void OnWorkComplete()
        {
            BaseMapObject mapObject = target as BaseMapObject;
            if (mapObject != null)
            {
                mapObject.WorkFinished(this, currentAction);
            }
            Sheep sheepFold = null;
            // The sheep is sent toward its fold first; the returned Sheep is used below to escort
            // it before going home.
            if (target.ObjectType == ObjectType.Obj_Sheep)
                sheepFold = ((SheepObstacle)target).RunToSheepfold();
            // Cleared before the new reward is added, so rewards from earlier jobs do not pile up.
            currReward.Clear();
            ActionsQueueManager.I.WorkerFinishedWork(this, currentAction, target);
            Obstacle _obst = target as Obstacle;
            if (_obst != null && _obst.creator != ObjectType.Obj_None)
            {
                if (_obst.creator == ObjectType.Obj_Altar)
                {
                    if (target.ObjectType == ObjectType.Res_Food)
                    {
                        currReward[ResourceType.Res_Food] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Wood)
                    {
                        currReward[ResourceType.Res_Wood] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Gem)
                    {
                        currReward[ResourceType.Res_Gem] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Stone)
                    {
                        currReward[ResourceType.Res_Stone] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Coins)
                    {
                        currReward[ResourceType.Res_Coins] += 1;
                    }

                }
                else
                {
                    currReward.AddResources(ObjectsDataManager.Instance.GetReward(_obst.creator, ActionType.Act_Res_Product));
                }
            }
            else if (this.currentAction != ActionType.Act_Obj_Build)
            {
                currReward.AddResources(GameLogicManager.Instance.GetReward(this.currentAction, this.target));
            }
            if (target.RewardMultiplier > 1)
            {
                currReward.stone *= target.RewardMultiplier;
                currReward.food *= target.RewardMultiplier;
                currReward.wood *= target.RewardMultiplier;
                currReward.gem *= target.RewardMultiplier;
            }
            // Work flags are reset before the movement decision so the next job starts clean.
            SetVisibleCharacterModel(true);
            this.currentAction = ActionType.Act_None;
            this.objectToWorkHaveAnimation = false;
            this.needToStopWork = false;
            if (this.needToReturnHomeAfterWork)
            {
                // With a fold to go to, the unit follows the sheep, and it becomes free and heads
                // home only when the sheep's arrival callback fires.
                if (target.ObjectType == ObjectType.Obj_Sheep && sheepFold != null)
                {
                    SupportSheep(() =>
                    {
                        isFree = true;
                        RunToHouse();
                    }, sheepFold);
                }
                else
                    this.RunToHouse();
            }
            else
            {
                // With no reason to go home, the unit idles as free and RunToHouse is scheduled
                // with a delay of 2, unless a new job removes it first.
                this.isFree = true;
                PlayAnimation(ActionType.Act_None, "idle");
                curRunCoroutine = null;
                Schedule.Action(RunToHouse, 2f);
            }
            // Reset after use so the next job decides afresh.
            this.needToReturnHomeAfterWork = false;
            // Coins are credited here, and the target position is recorded in the selected
            // profile. OnReturnedToHouse passes the reward to Player only when coins are zero, so
            // a reward that includes coins is not added there, other resources included.
            if (currReward != null && currReward.coins > 0)
            {
                GameLogicManager.Instance.IncreaseCoins(currReward.coins);

                PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coinsCollected.Add(new CoinsData()
                {
                    x = target.transform.position.x,
                    y = target.transform.position.y
                }, Player.I.RealLevel);
            }
        }

        /// <summary>
        /// Marks the unit busy and walks it along the sheep's shortest path to the fold. The
        /// callback is attached to the sheep's arrival event, while the unit's own arrival callback
        /// is empty.
        /// </summary>
        private void SupportSheep(Action callBack, Sheep sheep)
        {
            isFree = false;
            var sheepFold = sheep.ShortestPath();
            sheep.ToSheepfoldCome += callBack;
            StartCoroutine(RunToObject(() =>
                {
                }, sheepFold.pathInfo, sheepFold.sheepFold));
        }

        protected virtual void RunToWorkObject(Action callback)
        {
            this.isFree = false;
            StartRunToObject(callback, curPath, target);
        }

        /// <summary>
        /// A stunned unit stays put. DoStun calls this again when the stun ends, if the unit is
        /// free and not running.
        /// </summary>
        protected virtual void RunToHouse()
        {
            if (isStunned) { return; }
            curPath = GetPathToObject(objectHouse);
            StartRunToObject(OnReturnedToHouse, curPath, objectHouse);
        }

        /// <summary>
        /// Non-aristocrat units are deactivated on arrival, while aristocrats stay visible and
        /// idle.
        /// </summary>
        protected virtual void OnReturnedToHouse()
        {
            isFree = true;
            if (!isAristocrat)
            {
                gameObject.SetActive(false);
            }
            else
            {
                PlayAnimation(ActionType.Act_None, "idle");
            }
            // The unit's path point is set to the house's point so the next path starts from
            // there.
            objectPathPoint = objectHouse.ObjectPathPoint;
            objectHouse.HandleWorkerReturnedHome(this);
            if (currReward != null && currReward.coins == 0)
            {
                Player.I.AddResources(currReward, transform.position);
            }
            if ((unitReturnedHome_event != null))
            {
                unitReturnedHome_event();
            }
        }

        /// <summary>
        /// Notifies the target and the queue manager of the arrival and hides the model when the
        /// target animates itself, then picks the work duration. Building on a building place is
        /// timed by the type being built, not by the place. A zero time from the data table falls
        /// back to the per-action constant, and removing a resource obstacle is timed as taking a
        /// resource.
        /// </summary>
        protected virtual void OnWorkObjectReached()
        {
            if (target is BaseMapObject)
            {
                (target as BaseMapObject).WorkerArrived(this);
            }
            ActionsQueueManager.I.WorkerArrived(this, currentAction, target);
            if (objectToWorkHaveAnimation)
            {
                SetVisibleCharacterModel(false);
            }
            ObjectType type = target.ObjectType;
            if (type == ObjectType.Obj_BuildingPlace && currentAction == ActionType.Act_Obj_Build)
                type = ((BuildingArea)target).objToBuild;
            float actTime = ObjectsDataManager.I.GetActionTime(type, currentAction);
            if (Mathf.Approximately(actTime, 0))
            {
                actTime = GameConsts.GetActionTime(currentAction);
                if (currentAction == ActionType.Act_Obst_Remove && target.IsResource)
                {
                    actTime = GameConsts.GetActionTime(ActionType.Act_Res_Take);
                }
            }
            StartCoroutine(AnimateWork(actTime, OnWorkComplete));
        }

        protected override void ResetAnimationRelatedObjects()
        {
            animationRelatedObjects.Do(a => a.SetActive(false));
        }

        /// <summary>
        /// Plays idle, or Hammer on a movable obstacle, and then waits until every worker on a map
        /// object has arrived. It waits again while the unit is stunned or IsFarm or IsDevocote is
        /// true, and only then starts the work animation and sound. Devocote targets always use the
        /// plain timed loop.
        /// </summary>
        protected virtual IEnumerator AnimateWork(float duration, Action callback)
        {
            PlayAnimation(ActionType.Act_None, "idle");
            if (target != null && target.ObjectType == ObjectType.Obst_MovableObst)
            {
                PlayAnimation(ActionType.Act_None, "Hammer");
            }
            var baseObject = target as BaseMapObject;
            if (baseObject != null)
            {
                while (!baseObject.IsAllWorkersArrived)
                    yield return new WaitForFixedUpdate();
            }
            while (isStunned || IsFarm || IsDevocote)
                yield return new WaitForEndOfFrame();
            PlayAnimation(currentAction);
            CallSoundAccordingToAction(currentAction);
            var mapObject = target as BaseMapObject;
       
            if (mapObject != null && mapObject.IsDevocote)
            {
                objectToWorkHaveAnimation = false;
            }
            
            // Each step adds gameDTime times the work speed coefficient. With 0.5 per step and a
            // coefficient of 2, ten seconds of work ends after 10 steps.
            float curDuration = 0;
            if (objectToWorkHaveAnimation)
            {
                // This loop also ends on needToStopWork, and for fern targets elapsed time does
                // not end it, so only needToStopWork does.
                while (!needToStopWork && (curDuration < duration || target.IsFern))
                {
                    // A stun pauses the timer without losing the progress already made.
                    while (isStunned)
                        yield return new WaitForEndOfFrame();
                    curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
                    if (currWorkPanel != null)
                    {
                        currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(duration - curDuration));
                    }
                    yield return new WaitForFixedUpdate();
                }
            }
            else
            {
                while (curDuration < duration)
                {
                    while (isStunned)
                        yield return new WaitForEndOfFrame();
                    curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
                    if (currWorkPanel != null)
                    {
                        currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(duration - curDuration));
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
            if (callback != null)
            {
                callback();
            }
        }

        protected virtual void CallSoundAccordingToAction(ActionType actType)
        {
        }

        /// <summary>
        /// When the scale becomes zero, the base-layer state and normalized time are saved and idle
        /// plays. When it becomes non-zero, the saved state resumes at the saved time and the save
        /// is cleared, so later non-zero changes do nothing.
        /// </summary>
        protected virtual void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null)
            {
                return;
            }
            if (Mathf.Approximately(val, 0.0f))
            {
                prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                animator.Play("idle");
            }
            else
            {
                if (prevAnimNameHash != -1)
                {
                    animator.Play(prevAnimNameHash, 0, prevAnimTime);
                    prevAnimNameHash = -1;
                    prevAnimTime = 0.0f;
                }
            }
        }

        /// <summary>
        /// Base-layer state hash saved by StopBeforeStun and replayed when DoStun's timer ends.
        /// </summary>
        int animationBeforeStun;

        /// <summary>
        /// Must run before DoStun. It pauses movement, cancels a pending return home and saves the
        /// animation that DoStun later restores.
        /// </summary>
        public virtual void StopBeforeStun()
        {
            isRunPaused = true;
            isStunned = true;
            Schedule.RemoveAction(RunToHouse);
            animationBeforeStun = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            animator.Play("idle");
        }

        /// <summary>
        /// Plays the stun pose for workers or idle for wizards. After a delay of 5 it clears the
        /// stun, unpauses running, replays the saved animation and sends a free, non-running unit
        /// home.
        /// </summary>
        public virtual void DoStun()
        {
            if (unitType == ResourceType.Res_Worker)
            {
                animator.Play("Stun");
            }
            else if (unitType == ResourceType.Res_Wizard)
            {
                animator.Play("idle");
            }

            Schedule.Action(() =>
            {
                isStunned = false;
                isRunPaused = false;
                animator.Play(animationBeforeStun);
                if (isFree && curRunCoroutine == null)
                    RunToHouse();
            }, 5f);
        }
    }
}
