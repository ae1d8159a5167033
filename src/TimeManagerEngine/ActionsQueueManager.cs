/*
 * Queues player-ordered actions on map objects, charges their resource cost when queued, and sends
 * workers from houses to perform them. AddAction builds an Action with cost, reward and a
 * checkmark marker, charges the player and appends it to actionsQueue; RemoveAction refunds it
 * only while no worker has been sent. Each frame Update walks the queue, sending free workers from
 * houses found by ObjectsManager until every worker type in the cost is covered. An action moves
 * into actionsInProgress on its first dispatch and leaves the queue once fully staffed.
 * WorkerArrived and WorkerFinishedWork are called per unit; they remove the checkmark and retire
 * the action after its last worker finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
	public class ActionsQueueManager : wqLocalSingletonBehaviour<ActionsQueueManager>
	{
		/// <summary>
		/// usedWorkers holds units sent and not yet finished; usedWorkesCountByType counts units
		/// sent per worker type and is compared with cost to decide when the action is fully
		/// staffed.
		/// </summary>
		[Serializable]
		public class Action
		{
			public ResourcesAmount cost;
			public ResourcesAmount reward;
			public BaseObject target;
			public ActionType action;

			public GameObject gui_checkmark;
			public GameObject gui_circle;

			public List<Unit> usedWorkers = new List<Unit>();
			public ResourcesAmount usedWorkesCountByType = new ResourcesAmount();
		}

		public const int MaxActionsInQueue = 10;
		public GameObject prefab_checkmark;
		public GameObject prefab_circle;

		public List<Action> actionsQueue = new List<Action>();
		public List<Action> actionsInProgress = new List<Action>();

		public bool isTutorial = false;
		
		public void AddAction(ActionType actType, BaseObject target)
		{
			// A target may have at most one action in the queue or in progress, and the queue
			// holds at most MaxActionsInQueue; rejected requests return without charging anything.
			if (actionsQueue.Any (a => a.target == target) ||
				actionsInProgress.Any (a => a.target == target) ||
				actionsQueue.Count >= MaxActionsInQueue) {
				return;
			}

			var action = new Action ();

			action.cost = GameLogicManager.I.GetResourcesAmountForAction (actType, target);
			action.reward = GameLogicManager.I.GetReward (actType, target);
			// Hall targets earn no reward and are also passed to DecreaseResources as null below.
			if (target.IsHall) {
				action.reward = new ResourcesAmount ();
			}
			action.target = target;
			action.action = actType;
			action.gui_checkmark = (GameObject)Instantiate (prefab_checkmark);
			action.gui_checkmark.transform.parent = target.transform;
			// The checkmark is parented to the target, so these offsets are local to it and vary
			// with the target kind.
			if (target.IsGremlin) {
				action.gui_checkmark.transform.localPosition = new Vector3 (0f, -24f, 42f);
			} else if(target.IsSleepyhead) {
				action.gui_checkmark.transform.localPosition = new Vector3 (0f, 70f, -150f);
			} else if (target.IsCastle) {
				action.gui_checkmark.transform.localPosition = new Vector3 (0f, 128f, -300f);
			} else if (target.IsSawmill) {
				action.gui_checkmark.transform.localPosition = new Vector3 (-35f, 50f, -1f);
			} else if (target.IsSheep) {
				action.gui_checkmark.transform.localPosition = new Vector3 (2.15f, 20f, -73.5f);
			} else {
				action.gui_checkmark.transform.localPosition = new Vector3 (0f, 0f, -30f);
			}

			// The charge is the cost after ResetWorkers; RemoveAction and the tutorial reset
			// refund the cost after the same call, so the charge and the refund match.
			Player.I.DecreaseResources (new ResourcesAmount (action.cost).ResetWorkers (), target.IsHall == true ? null : target as BaseMapObject);

			if (target is BaseMapObject) {
				(target as BaseMapObject).currentAction_passive = actType;
			}
			
			actionsQueue.Add (action);
		}

		public void RemoveAction(ActionType actType, BaseObject target)
		{
			var actionInList = actionsQueue.FirstOrDefault (a => a.action == actType && a.target == target);
			var actInProgress = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);

			// A refund happens only while the action is still queued and not yet in progress; once
			// any worker has been sent, this call does nothing.
			if (actionInList != null && actInProgress == null) {
				actionsQueue.Remove (actionInList);
				Player.Instance.AddResources (new ResourcesAmount (actionInList.cost).ResetWorkers(), null);

				if (actionInList.gui_checkmark != null) {
					Destroy (actionInList.gui_checkmark);
				}

				actionInList.target.currentAction_passive = ActionType.Act_None;

				if (actionInList.target is BaseMapObject) {
					(actionInList.target as BaseMapObject).neededWorkers = 0;
				}
			}
		}

		void Update ()
		{
			if (actionsQueue.Count == 0) {
				return;
			}

			// In tutorial mode the first frame with queued actions cancels and refunds all of them
			// and clears the flag; actionsInProgress is left as it is.
			if (isTutorial) {
				for (int i = 0; i < actionsQueue.Count; i++) {
					Destroy (actionsQueue [i].gui_checkmark);
					Player.Instance.AddResources (new ResourcesAmount (actionsQueue [i].cost).ResetWorkers (), null);
					actionsQueue [i].target.currentAction_passive = ActionType.Act_None;
				}

				actionsQueue.Clear ();
				isTutorial = false;
			}

			actionsQueue.Find (p => p.action == ActionType.Act_Obj_Upgrade);

			// The loop checks a copy of the player's resources: it stops once the copy reports no
			// workers and sends workers only when the copy covers the action's worker cost.
			var availableResources = new ResourcesAmount (Player.I.ResourcesHave);

			for (int i = 0; i < actionsQueue.Count && availableResources.haveWorkers; i++) {
				var curAction = actionsQueue [i];

				if (availableResources.IsEnoughWorkers (curAction.cost)) {
					// развратный код                                                                               
					if (curAction.target is BaseMapObject){
						// Devocote targets get their cost replaced at dispatch time:
						// Obj_devocote01 needs 1 worker plus 5 food and 5 wood, other devocotes 1
						// fireman. neededWorkers is then the sum of the four worker types, e.g. 1
						// for the first case.
						if((curAction.target as BaseMapObject).IsDevocote){
							if (curAction.target.ObjectType == ObjectType.Obj_devocote01) {
								curAction.cost = new ResourcesAmount(){worker = 1, food = 5, wood = 5};
							} else {
								curAction.cost = new ResourcesAmount(){fireman = 1};
							}
						}

						(curAction.target as BaseMapObject).neededWorkers = curAction.cost.worker + curAction.cost.fireman + curAction.cost.wizard + curAction.cost.humorist;
					}

					var housesWithPathes = new Dictionary<House, PathInfo>();

					// Dictionary.Add throws if the same house appears twice in the path results;
					// the keys are copied with ToList before the loop.
					ObjectsManager.I.GetPathesToPerformAction (curAction.target, curAction.cost.WorkersTypes, false).Do(p => housesWithPathes.Add(p.Value, p.Key));

					foreach (var house in housesWithPathes.Keys.SortBy((a, b) => housesWithPathes[a].length < housesWithPathes[b].length, false).ToList()) {

						// В доме есть свободные рабочие и мы еще не набрали необходимое число работников
						while (house.haveFreeWorkers && curAction.usedWorkesCountByType [house.workerType] < curAction.cost [house.workerType]) {
							if( house.workerType == ResourceType.Res_Humorist ){
								AudioManager.I.PlaySound( AudioClipId.sound_humorist_start_walk );
							}


							// Each unit sent is recorded so that WorkerFinishedWork can count the
							// action down to zero.
							curAction.usedWorkers.Add (house.SendWorker(curAction.target, curAction.action));
							curAction.usedWorkesCountByType [house.workerType]++;

							// On the first dispatch only, the action enters actionsInProgress and
							// gets a progress circle under its checkmark, so later workers reuse
							// the same entry.
							if (actionsInProgress.FirstOrDefault (a => a == curAction) == null) {
								actionsInProgress.Add (curAction);

								curAction.gui_circle = (GameObject)Instantiate (prefab_circle);
								curAction.gui_circle.transform.parent = curAction.gui_checkmark.transform;

								curAction.gui_circle.transform.localPosition = new Vector3 (0f, 0f, 1f);

								if (curAction.target is Castle || curAction.target is Gremlin || curAction.target.ObjectType == ObjectType.Obj_Sheep || curAction.target.ObjectType == ObjectType.Obst_Slepyhead || curAction.target.ObjectType.ToString ().Contains("Sawmill")) {
									curAction.gui_circle.transform.localPosition = new Vector3 (0f, 0f, 1f);
								}
							}
						}

						// Once fully staffed, the action leaves the queue; i-- makes the outer
						// loop revisit the same index, which now holds the next action, e.g.
						// staffing A in [A, B] at i=0 moves on to B at i=0. The break stops the
						// search through further houses.
						if (curAction.usedWorkesCountByType.IsEnoughWorkers (curAction.cost)) {
							actionsQueue.Remove (curAction);
							i--;

							break;
						}
					}
				}
			}
		}

		public void WorkerFinishedWork(Unit worker, ActionType actType, BaseObject target)
		{
			// Lookups match on action type and target, relying on AddAction allowing one action
			// per target.
			var action = actionsInProgress.FirstOrDefault (a => a.action == actType && a.target == target);

			if (action == null) {
				return;
			}

			action.usedWorkers.Remove (worker);

			// Only the last returning worker clears the target's passive action, retires the entry
			// and removes any remaining checkmark.
			if (action.usedWorkers.Count == 0) {
				if (target is BaseMapObject) {
					(target as BaseMapObject).currentAction_passive = ActionType.Act_None;
				}

				actionsInProgress.Remove (action);

				if (action.gui_checkmark != null) {
					Destroy (action.gui_checkmark);
				}
			}
		}

		public void WorkerArrived(Unit worker, ActionType actType, BaseObject target)
		{
			var action = actionsInProgress.FirstOrDefault (a => a.action == actType && a.target == target);

			if (action == null) {
				return;
			}
			
			if (action.gui_checkmark != null) {
				// обновили здание, но есть дополнительные рабочие
				if (target is BaseMapObject) {
					// For map objects the checkmark stays until every worker has arrived; other
					// targets drop it on the first arrival.
					if ((target as BaseMapObject).IsAllWorkersArrived) {
						Destroy (action.gui_checkmark);
					}
				} else {
					Destroy (action.gui_checkmark);
				}
			}
		}
	}
}
