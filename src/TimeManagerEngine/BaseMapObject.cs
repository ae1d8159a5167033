/*
 * Runs a clickable map object that workers come to and work at. It tracks its work points, starts
 * the work once the needed number of workers has arrived, shows a floating work panel and effects,
 * and removes them when the last arrived worker finishes. Hover and click events from uiItem drive
 * a delayed info panel through Update. WorkerArrived and WorkFinished are called once per worker
 * and report the start and end of the work to ObjectsManager. All instances share one static list
 * of work panels so that panels lying close together can be pushed apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseMapObject : BaseObject, Objects.MapObjects.IClickableObject
    {
        [Header("BaseMapObject Fields")]
        public List<WorkPoint> workPoints;
        /// <summary>
        /// Zero means no work is pending, which keeps IsAllWorkersArrived false; WorkFinished
        /// resets it to zero when the last arrived worker is done.
        /// </summary>
        public int neededWorkers { get; set; }

        public BuildingAnimation workAnim;

        /// <summary>
        /// Static, so every instance shares it; it holds the work panels now on screen so that
        /// neighbouring ones can be compared. Init clears it, which also drops panels added by
        /// other objects.
        /// </summary>
        static List<WorkPanel> workPanels = new List<WorkPanel>();

        /// <summary>
        /// Set on hover and cleared on hover-out, click or hide. Update adds game time to
        /// currShowInfoDelay until it reaches showInfoDelay (0.2) and then opens the info panel.
        /// </summary>
        protected bool isNeedShowInfo = false;
        protected bool isInfoShowed = false;
        protected float currShowInfoDelay = 0;
        protected float showInfoDelay = 0.2f;

        private WorkPanel currWorkPanel;

        /// <summary>
        /// Each click flips this flag, so two clicks bring it back to false.
        /// </summary>
        private bool m_IsInTaskQueue = false;
        public bool IsInTaskQueue
        {
            get { return m_IsInTaskQueue; }
        }

        public bool IsAllWorkersArrived
        {            
            get 
            {
                // True only when some workers are needed and exactly that many points report
                // arrival. For example, with neededWorkers 2 and one arrived point it is false,
                // and with neededWorkers 0 it is always false.
                return (neededWorkers != 0) && workPoints.Where(a => a.isWorkerArrived).Count() == neededWorkers; 
            }
        }

        private bool highlightIsInProgress = false;

        public event Action workFinished_event;

        protected EffectBase effect;

        protected Vector3 effectPos = Vector3.zero;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            // Every Init empties the shared panel list, not just this object's entry.
            workPanels.Clear();
        }

        public override WorkPoint GetClosestFreeWorkPoint(Vector3 workerPosition)
        {
            // Sorts the points by squared distance from the worker to each visual point, which
            // keeps the same order as true distance without a square root. It then takes the
            // nearest free point, or null if every point has a worker.
            return workPoints.SortBy((a, b) => Vector3.SqrMagnitude(a.visualPoint.position - workerPosition).CompareTo(Vector3.SqrMagnitude(b.visualPoint.position - workerPosition)) < 0).ToList().FirstOrDefault(p => p.IsFree);
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps a disabled object from
            // reacting and stops the handlers from being added twice when the object is enabled
            // again.
            uiItem.OnClick += HandleOnClick;
            uiItem.OnHoverOver += HandleOnHoverOver;
            uiItem.OnHoverOut += HandleOnHoverOut;
        }

        private void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
            uiItem.OnHoverOver -= HandleOnHoverOver;
            uiItem.OnHoverOut -= HandleOnHoverOut;
        }

        private void HandleOnClick()
        {
            GameLogicManager.I.SelectObject(this);
            // Clearing the hover flag stops a pending info panel from opening for the object just
            // selected, and makes Update hide one that is already shown.
            isNeedShowInfo = false;
            OnSelect();
            m_IsInTaskQueue = !m_IsInTaskQueue;
        }

        public virtual void OnSelect()
        {
        }

        /// <summary>
        /// Takes the same path as a real click, including the queue toggle.
        /// </summary>
        public void SimulateClick()
        {
            HandleOnClick();
        }

        private void HandleOnHoverOver()
        {
            currShowInfoDelay = 0f;
            isNeedShowInfo = true;
        }

        private void HandleOnHoverOut()
        {
            isNeedShowInfo = false;
        }

        protected virtual void Update()
        {
            // The panel may open only while hovered, not already shown, allowed by the panels
            // manager, and with no queued or running action that targets this object. If a check
            // fails while hovering, the delay already counted stays as it is, because only a new
            // hover-over resets it.
            if (isNeedShowInfo && !isInfoShowed && ActionPanelsManager.I.IsCanShowInfo(this) && !ActionsQueueManager.I.actionsQueue.Any(x => x.target.Equals(this)) && !ActionsQueueManager.I.actionsInProgress.Any(x => x.target.Equals(this)))
            {
                // The panel opens on the first frame on which the summed game time reaches
                // showInfoDelay; with 0.2, that is after 0.2 units of game time.
                currShowInfoDelay += AppTimer.I.gameDTime;
                if (currShowInfoDelay >= showInfoDelay)
                {
                    ShowPanel();
                }
            }
            else if (!isNeedShowInfo && isInfoShowed)
            {
                HidePanel();
            }
        }

        protected virtual void ShowPanel()
        {
            // A Hall shows its own info panel; every other type uses the shared InfoPanelManager
            // panel.
            if (ObjectType == ObjectType.Obj_Hall)
                (this as Hall).ShowInfoPanel();
            else
                InfoPanelManager.I.ShowInfoPanel(this);
            isInfoShowed = true;
        }

        protected virtual void HidePanel()
        {
            HideInfoPanel();
        }

        /// <summary>
        /// Also clears isNeedShowInfo, so the panel will not reopen until the next hover-over.
        /// </summary>
        private void HideInfoPanel()
        {
            if (ObjectType == ObjectType.Obj_Hall)
                (this as Hall).HideInfoPanel();
            else
                InfoPanelManager.I.HideInfoPanel();
            isInfoShowed = false;
            isNeedShowInfo = false;
        }

        /// <summary>
        /// Points whose workers arrived for the current job. Their mean position places the work
        /// panel, and the list is cleared when the last arrived worker finishes.
        /// </summary>
        List<WorkPoint> arrivedPoints = new List<WorkPoint>();

        public void WorkerArrived(Unit worker)
        {
            worker.workPoint.isWorkerArrived = true;
            // True only for the object-work action on an object whose animation has a repeat count
            // other than -1.
            worker.objectToWorkHaveAnimation = (worker.currentAction == ActionType.Act_Obj_Work) && (workAnim != null && workAnim.repeatCount != -1);

            // The animation starts only on the arrival that completes the worker count. The finish
            // handler is subscribed here and removed again in OnWorkAnimFinished.
            if (workAnim != null && worker.currentAction == ActionType.Act_Obj_Work && IsAllWorkersArrived)
            {
                workAnim.Play();
                workAnim.event_finished += OnWorkAnimFinished;
            }

            arrivedPoints.Add(worker.workPoint);

            if (IsAllWorkersArrived)
            {
                ObjectsManager.I.HandleWorkStarted(this, currentAction_passive);

                Create_StartWorkEffect();

                // A work panel appears only for actions whose GetActionTime is greater than 1.
                if (GameConsts.GetActionTime(worker.currentAction) > 1)
                {
                    // The panel goes to the mean of the arrived points, then the panel offset and
                    // 15 more units up. For example, points at (0,0) and (100,40) give (50,20)
                    // before the offsets. Its z is taken from the panels container.
                    Vector3 centerOfPoints = CenterOfPoints(arrivedPoints);
                    centerOfPoints += ActionPanelsManager.I.PanelOffset + new Vector3(0, 15, 0);
                    centerOfPoints.z = ActionPanelsManager.I.panelsContainer.transform.position.z;

                    // Each object keeps one panel. It is created and added to the shared list only
                    // once and is just moved and shown again on later jobs.
                    if (currWorkPanel == null)
                    {
                        currWorkPanel = Instantiate(ActionPanelsManager.I.workPanel, centerOfPoints, Quaternion.identity).GetComponent<WorkPanel>();
                        workPanels.Add(currWorkPanel);
                    }
                    else
                    {
                        currWorkPanel.transform.position = centerOfPoints;
                        currWorkPanel.gameObject.SetActive(true);
                    }

                    worker.currWorkPanel = currWorkPanel;

                    currWorkPanel.gameObject.SetActive(true);
                    CheckPanelsIntersection();
                }

            }
        }


        private void CheckPanelsIntersection()
        {
            // Only neighbours in list order are compared. For example, two panels within 200 units
            // of each other at y 100 and 130 have a y gap of 30, which is no more than 50, so the
            // panel at 130 moves up by 40 to 170.
            if (workPanels.Count < 2)
                return;

            for (int i = 0; i < workPanels.Count - 1; i++)
            {
                if (Vector3.Distance(workPanels[i].transform.position, workPanels[i + 1].transform.position) <= 200)
                {
                    float yDistance = Mathf.Abs(Mathf.Abs(workPanels[i].transform.position.y) - Mathf.Abs(workPanels[i + 1].transform.position.y));
                    if (yDistance <= 50)
                    {
                        if (workPanels[i].transform.position.y >= workPanels[i + 1].transform.position.y)
                        {
                            workPanels[i].transform.position += new Vector3(0, yDistance + 10, 0);
                        }
                        else
                        {
                            workPanels[i + 1].transform.position += new Vector3(0, yDistance + 10, 0);
                        }
                    }
                }
            }
        }

        protected virtual void OnWorkAnimFinished(BuildingAnimation obj)
        {
            // When the animation ends, every point that has a worker tells that worker to stop.
            // Unsubscribing means a later play will not call this handler twice.
            workPoints.Where(a => a.CurrentWorker != null).Do(a => { a.CurrentWorker.needToStopWork = true; });
            workAnim.event_finished -= OnWorkAnimFinished;
        }

        public virtual void WorkFinished(Unit worker, ActionType action)
        {
            // Only the last arrived worker ends the job: exactly one point may still hold an
            // arrived worker, and it must be this one. Workers that finish earlier only free their
            // own point below.
            if (workPoints.Count(a => a.CurrentWorker != null && a.isWorkerArrived) == 1)
            {
                if (workPoints.FirstOrDefault(a => a.CurrentWorker != null && a.isWorkerArrived).CurrentWorker == worker)
                {
                    // Resetting the count keeps IsAllWorkersArrived false until a new job sets
                    // neededWorkers again.
                    neededWorkers = 0;

                    ObjectsManager.I.HandleWorkFinished(this, action);

                    // An exception from enabling uiItem is logged, so the end effect, the panel
                    // cleanup and the clearing of arrived points still run.
                    try
                    {
                        uiItem.enabled = true;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }

                    Create_EndWorkEffect();

                    if (currWorkPanel != null)
                    {
                        currWorkPanel.gameObject.SetActive(false);

                        // The panel is taken out of the shared list before it is destroyed, so
                        // CheckPanelsIntersection never reads a destroyed panel.
                        workPanels.Remove(currWorkPanel);

                        Destroy(currWorkPanel.gameObject);

                        currWorkPanel = null;
                    }

                    arrivedPoints.Clear();
                }
            }

            // This runs for every finishing worker and, through the WorkPoint setter, also clears
            // isWorkerArrived. It must come after the count check above, which needs this worker
            // to still count as arrived.
            worker.workPoint.CurrentWorker = null;

            if (isInfoShowed)
            {
                HideInfoPanel();
            }

            // Raised for each finishing worker, not only for the last one.
            if (workFinished_event != null)
            {
                workFinished_event();
            }

            if (IsBuildingPlace == true)
            {
                GameLogicManager.Instance.FiremanHouseBuild(transform.position);
            }
        }

        public void SmoothHighlight(float deltaScale = 0.5f, float time = 0.5f)
        {
            // A request that comes while a pulse is running is ignored, so the baseline scale is
            // never taken mid-pulse.
            if (highlightIsInProgress)
            {
                return;
            }

            StartCoroutine(coroutine_SmoothHighlight(deltaScale, time));
        }

        IEnumerator coroutine_SmoothHighlight(float deltaScale, float time)
        {
            highlightIsInProgress = true;

            Vector3 startScale = transform.localScale;

            float deltaTime_oneTick = 0.01f;

            // With the defaults, 0.5 / 0.01 gives about 50 ticks of 0.01 scale each. Ticks below
            // half of that grow the object and the rest shrink it, and the start scale is restored
            // after the loop.
            int totalTicksCount = (int)(time / deltaTime_oneTick);

            Vector3 deltaScale_oneTick = new Vector3(deltaScale / totalTicksCount, deltaScale / totalTicksCount, deltaScale / totalTicksCount);

            int passedTicksCount = 0;
            while (passedTicksCount < totalTicksCount)
            {
                ++passedTicksCount;

                if (passedTicksCount < totalTicksCount / 2)
                {
                    transform.localScale += deltaScale_oneTick;
                }
                else
                {
                    transform.localScale -= deltaScale_oneTick;
                }

                // WaitForSeconds waits at least one frame, so the pulse can last longer than the
                // requested time when frames are slow.
                yield return new WaitForSeconds(deltaTime_oneTick);
            }

            transform.localScale = startScale;

            highlightIsInProgress = false;
        }

        /// <summary>
        /// Castles get no effect. Non-farm types drop their effect reference, while farms keep
        /// theirs so an existing loop is not created again. Trees and flowers return before any
        /// effect is made. Build, upgrade and bridge-obstacle removal get a looping build effect 40
        /// units lower in z.
        /// </summary>
        private void Create_StartWorkEffect()
        {
            if (ObjectType == ObjectType.Obj_Castle)
            {
                return;
            }

            if ((ObjectType != ObjectType.Obj_Farm01)
                && (ObjectType != ObjectType.Obj_Farm02)
                && (ObjectType != ObjectType.Obj_Farm03)
                && (ObjectType != ObjectType.Obj_Farm04))
            {
                effect = null;
            }

            if (ObjectType == ObjectType.Obj_MagicTree || ObjectType == ObjectType.Obj_GardenTree || ObjectType == ObjectType.Obj_DeadTree)
            {
                return;
            }

            if (ObjectType == ObjectType.Obj_flower_multi || ObjectType == ObjectType.Obj_flower_bed || ObjectType == ObjectType.Obj_flower_dry_bed)
            {
                return;
            }

            if ((currentAction_passive == ActionType.Act_Obj_Build)
                || (currentAction_passive == ActionType.Act_Obj_Upgrade)
                || ((currentAction_passive == ActionType.Act_Obst_Remove) && GameConsts.IsObst_Bridge(ObjectType)))
            {
                effectPos = transform.position;
                effectPos.z -= 40;
                if (effect == null)
                {
                    effect = EffectManager.I.CreateEffect(EffectType.kEffect_BuildingLoop, effectPos);
                }
            }
        }

        /// <summary>
        /// Obstacle removal is reported even when there is no effect. The two farm checks together
        /// stop and clear the effect for farm and non-farm types alike.
        /// </summary>
        private void Create_EndWorkEffect()
        {
            if (IsObstacle)
            {
                GameLogicManager.Instance.ObstacleRemoved(transform.position);
            }

            if (effect == null)
            {
                return;
            }

            if (ObjectType == ObjectType.Obj_Castle)
            {
                return;
            }

            if ((ObjectType != ObjectType.Obj_Farm01)
                && (ObjectType != ObjectType.Obj_Farm02)
                && (ObjectType != ObjectType.Obj_Farm03)
                && (ObjectType != ObjectType.Obj_Farm04))
            {
                effect.Stop();
                effect = null;
            }

            if ((ObjectType == ObjectType.Obj_Farm01)
                || (ObjectType == ObjectType.Obj_Farm02)
                || (ObjectType == ObjectType.Obj_Farm03)
                || (ObjectType == ObjectType.Obj_Farm04))
            {
                effect.Stop();
                effect = null;
            }

            effectPos = transform.position;
            effectPos.z -= 40;

            if (GameConsts.IsObst_Bridge(ObjectType))
            {
                GameLogicManager.Instance.BridgeBuild();
            }

            // A build or a bridge-obstacle removal gets the building-end effect, and an upgrade
            // gets the level-up effect, both at the position 40 units lower in z.
            if ((currentAction_passive == ActionType.Act_Obj_Build) || (currentAction_passive == ActionType.Act_Obst_Remove && GameConsts.IsObst_Bridge(ObjectType)))
            {
                EffectManager.I.CreateEffect(EffectType.kEffect_BuildingEnd, effectPos);
            }
            else if (currentAction_passive == ActionType.Act_Obj_Upgrade)
            {
                EffectManager.I.CreateEffect(EffectType.kEffect_BuildingLevelUp, effectPos);
            }
        }
        /// <summary>
        /// Arithmetic mean of the visual point positions. It is called right after a point is added
        /// to arrivedPoints, so cnt is at least 1 there.
        /// </summary>
        private Vector3 CenterOfPoints(List<WorkPoint> points)
        {
            Vector3 res = Vector3.zero;

            float cnt = 0;
            foreach (var wp in points)
            {
                res += wp.visualPoint.transform.position;
                ++cnt;
            }

            return res / cnt;
        }


    }
}
