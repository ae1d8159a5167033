/*
 * Turns the player's selection of a map object into a queued action. It picks the action the
 * object offers, prices that action in resources, checks that the player can afford it and that a
 * path exists, then hands it to the actions queue with a matching walk sound. Other scripts raise
 * game events through thin public methods (bridge built, obstacle removed, coins changed, level
 * started), which forward to C# events that listeners subscribe to. The selection lives in one
 * field that the pricing and path helpers fall back to when no object is passed. Level start and
 * task completion clear that field without raising the change event.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects.MapObjects;
using GnomesGarden;
using GnomesGarden.Objects.MapObjects;
using UnityEngine;
using UniRx;
using Random = UnityEngine.Random;

namespace TimeManagerEngine
{
	/// <summary>
	/// 游戏逻辑管理类
	/// </summary>
	public class GameLogicManager : wqLocalSingletonBehaviour<GameLogicManager>
	{
		#region Vars

		/// <summary>
		/// 关卡表达式
		/// </summary>
		public const int EXTRA_LEVEL_INDEX = 65;


		/// <summary>
		/// CE 关卡表达式
		/// </summary>
		public const int CE_LEVEL_MAP = 51;

		/// <summary>
		/// 当前选中对象
		/// </summary>
		private BaseObject selectedObject;

		/// <summary>
		/// 当前选中对象
		/// </summary>
		public BaseObject SelectedObject
		{
			// Setting through the property is the only route that raises
			// event_selectedObjectChanged; writes to the backing field skip it. Assigning the same
			// object again still raises the event, so OnSelectedObjectChanged runs each time.
			get { return selectedObject; }
			private set
			{
				selectedObject = value;
				if (event_selectedObjectChanged != null)
				{
					event_selectedObjectChanged(value);
				}
			}
		}

		/// <summary>
		/// Raised by the SelectedObject setter. This class subscribes OnSelectedObjectChanged to it
		/// while enabled, so every selection drives action dispatch.
		/// </summary>
		public event System.Action<BaseObject> event_selectedObjectChanged;

		public event System.Action<BaseObject> event_afterObjectCreated;

		public event System.Action<BaseObject> event_beforeObjectDestroyed;

		/// <summary>
		/// Events initialised with an empty lambda are never null, so they can be invoked without a
		/// check.
		/// </summary>
		public event System.Action<Vector3> obstacleRemoved = (a) => { };

		public event System.Action<Vector3> fireman_house_build = (a) => { };

		public event System.Action event_bridge_build = () => { };

		public event System.Action event_pick_HiddenObject;

		public event System.Action event_MovableObst;

		public event System.Action event_Fern = () => { };

		public event System.Action coinsCountChanged = () => { };

		/// <summary>
		/// Carries a level number: OnLevelStart passes Player.I.RealLevel, and LevelStarted passes
		/// a number chosen by its caller.
		/// </summary>
		public event System.Action<int> event_levelStarted;

		#endregion

		#region PublicMethods

		#region AssignableMonoBehaviour

		/// <summary>
		/// Paired with OnDisable, so the selection handler and the mode handler run only while this
		/// component is active. Player.Instance must already exist when this component is enabled.
		/// </summary>
		private void OnEnable()
		{
			event_selectedObjectChanged += OnSelectedObjectChanged;
            Player.Instance.GameModeChanged += OnGameModeChanged;
		}

		private void OnDisable()
		{
			event_selectedObjectChanged -= OnSelectedObjectChanged;
            Player.Instance.GameModeChanged -= OnGameModeChanged;
		}

        /// <summary>
        /// Forwards a game mode change to the GUI manager singleton so the interface switches mode.
        /// </summary>
        private void OnGameModeChanged()
        {
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.ChangeMode();
        }

		/// <summary>
		/// These subscriptions are made in Start, not OnEnable, so they happen once per component.
		/// OnDestroy removes the resources one. The level-start event is then raised for the
		/// current level.
		/// </summary>
		private void Start()
		{
			Player.I.event_resourcesAmountChanged += OnPlayerResourcesAmountChanged;
			wqLocalSingletonBehaviour<TaskManager>.I.event_tasksCompleted += HandleTasksCompleted;

			OnLevelStart();
		}

		public void OnLevelStart()
		{
			// Writes the field, not the property, so starting a level clears the selection without
			// notifying selection listeners.
			selectedObject = null;
			if (event_levelStarted != null)
			{
				event_levelStarted(Player.I.RealLevel);
			}
		}

		/// <summary>
		/// Clears the selection silently when the task manager reports its tasks completed.
		/// Afterwards, helpers called without an object see no selection: PathExists returns false
		/// and GetResourcesAmountForAction returns null.
		/// </summary>
		private void HandleTasksCompleted()
		{
			selectedObject = null;
		}

		/// <summary>
		/// 在摧毁之前调用
		/// </summary>
		public override void OnDestroy()
		{
			Player.I.event_resourcesAmountChanged -= OnPlayerResourcesAmountChanged;
			event_selectedObjectChanged -= OnSelectedObjectChanged;
			base.OnDestroy();
		}

		#endregion

		#region EventsHandling

		private void OnPlayerResourcesAmountChanged(ResourcesAmount obj)
		{
		}

		/// <summary>
		/// A null selection, or one whose uiItem is disabled, only clears path highlights.
		/// Otherwise the checks run in a fixed order, and the first one that fails stops the
		/// method: cancel if already queued, sheepfold restored (catches only), resources, path,
		/// water source (trees and dry farms), then queue with a sound.
		/// </summary>
		private void OnSelectedObjectChanged(BaseObject obj)
		{
			if (obj != null && obj.uiItem.enabled)
			{
				ActionType defaultAction = GetAvailableAction(obj, true);
				// Example: a production building at max level gets Act_None from
				// GetAvailableAction and becomes Act_Obj_SpeedUpProduction; one that can still
				// upgrade keeps Act_Obj_Upgrade.
				if (obj.IsProductionBuilding && defaultAction != ActionType.Act_Obj_Upgrade)
				{
					defaultAction = ActionType.Act_Obj_SpeedUpProduction;
				}
				// Selecting an object whose same action is already queued removes that action
				// instead of adding a second copy.
				if (wqLocalSingletonBehaviour<ActionsQueueManager>.I.actionsQueue.Any((a) => a.action == defaultAction && a.target == obj))
				{
					wqLocalSingletonBehaviour<ActionsQueueManager>.I.RemoveAction(defaultAction, obj);
					return;
				}
				// The second call passes ignoreCurrentAction false, so it returns Act_None when
				// the object already has a passive action running, and busy objects are not queued
				// again. Speed-up skips this re-check.
				if (defaultAction != ActionType.Act_Obj_SpeedUpProduction)
				{
					defaultAction = GetAvailableAction(obj, false);
				}

				if (defaultAction != ActionType.Act_None)
				{
					// The cost is taken once here and fed to the affordability check below.
					ResourcesAmount resourcesNeeded = GetResourcesAmountForAction(defaultAction, obj);
					if (defaultAction == ActionType.Act_Movable_Catch)
					{
						// Catching a sheep needs at least one restored sheepfold. When none is
						// found, the catch is refused with the no-resources sound and a dedicated
						// panel.
						var a = wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Find((p) => p.isRestored);
						if (a == false)
						{
							wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_no_enough_resources);
							wqLocalSingletonBehaviour<ActionPanelsManager>.I.Show_SheepfoldNoRestored(obj);
							return;
						}
					}
					
					if (!Player.I.ResourcesHave.IsEnoughResources(resourcesNeeded, false))
					{
						wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_no_enough_resources);
						wqLocalSingletonBehaviour<ActionPanelsManager>.I.ShowPanel_NotEnoughResources(obj, resourcesNeeded);
						return;
					}

					// The path test uses only the worker part of the cost (see
					// GetWorkersAmountForAction). On failure a panel is shown and the paths toward
					// the object are highlighted.
					if (!PathExists(defaultAction, obj))
					{
						wqLocalSingletonBehaviour<ActionPanelsManager>.I.ShowPanel_NoWay(obj);
						wqLocalSingletonBehaviour<PathesUtility>.I.HighlightPathesForObject(obj);
						return;
					}

					Farm tempFarm = obj as Farm;
					// A farm in the Dry state needs a reachable water source, just like a
					// sprouting garden tree.
					bool barnNeedsWater = tempFarm != null && tempFarm.farmState == FarmState.Dry;
					if (obj.IsGardenTree || barnNeedsWater)
					{
						// The guard keeps the GardenTree cast away from dry farms, for which it
						// would give null. For garden trees, treeNum is set to 1 before queuing.
						if (barnNeedsWater != true)
							(obj as GardenTree).treeNum = 1;

						if (barnNeedsWater || (obj as GardenTree).state == GardenTree.State.sprout)
						{
							// Candidates are the water columns that are not destroyed. Dry farms
							// narrow them to Obj_WaterColumn, which leaves wells out. A candidate
							// counts only if ObjectsManager finds a path for one fireman to it; if
							// none does, the no-well panel is shown and nothing is queued.
							List<WaterColumn> temp = wqLocalSingletonBehaviour<ObjectsManager>.I.waterColumnsList
								.Where((a) => !a.isDestroyed).ToList();
							if (barnNeedsWater)
								temp = temp.Where(p => p.ObjectType == ObjectType.Obj_WaterColumn).ToList();

							if (temp.Count == 0 || temp.FirstOrDefault(x => wqLocalSingletonBehaviour<ObjectsManager>.I.PathExists(x,
									    new ResourcesAmount
									    {
										    fireman = 1
									    })) == null)
							{
								wqLocalSingletonBehaviour<ActionPanelsManager>.I.ShowPanel_NoWell(obj);
								return;
							}
						}
						CallAudioClipAccordingToObject(obj);
						wqLocalSingletonBehaviour<ActionsQueueManager>.I.AddAction(defaultAction, obj);
						return;
					}
					
					if (obj.IsPortal || obj.IsBigPortal || obj.IsGrandmaHouse || obj.IsFinalBuilding || obj.IsMushroom ||
					    obj.IsFlowerMulti || obj.IsFinalStatue)
					{
						CallAudioClipAccordingToObject(obj);
						wqLocalSingletonBehaviour<ActionsQueueManager>.I.AddAction(defaultAction, obj);
						return;
					}
					
					// Every other object that passed the checks is queued the same way, after its
					// walk sound.
					CallAudioClipAccordingToObject(obj);
					wqLocalSingletonBehaviour<ActionsQueueManager>.I.AddAction(defaultAction, obj);
					return;
				}

			}
			else
			{
				// Passing null to the highlighter clears any path highlights shown for a previous
				// object.
				wqLocalSingletonBehaviour<PathesUtility>.I.HighlightPathesForObject(null);
			}
		}

		/// <summary>
		/// Prices the default action again, ignoring the current action, and plays the walk sound
		/// for the first unit kind with a non-zero count, in the order worker, fireman, wizard. No
		/// sound plays when none is needed. Example: a GrandmaHouse at step 2 costs 2 firemen and 2
		/// workers, so the worker sound plays.
		/// </summary>
		private void CallAudioClipAccordingToObject(BaseObject obj)
		{
            ResourcesAmount audioResourcesAmount = GetResourcesAmountForAction(GetAvailableAction(obj, true), obj);
			if (audioResourcesAmount.worker != 0)
				wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_worker_start_walk);
			else if (audioResourcesAmount.fireman != 0)
				wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_fireman_start_walk);
			else if (audioResourcesAmount.wizard != 0)
				wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_druid_start_walk);
		}

		#endregion

		/// <summary>
		/// These forwarders let other scripts raise events that, being C# events, only this class
		/// can invoke.
		/// </summary>
		public void BridgeBuild()
		{
			event_bridge_build();
		}

		public void FiremanHouseBuild(Vector3 position)
		{
			fireman_house_build(position);
		}

		public void ObstacleRemoved(Vector3 objectPosition)
		{
			obstacleRemoved(objectPosition);
		}

		/// <summary>
		/// Goes through the property, so selection listeners, OnSelectedObjectChanged included,
		/// run.
		/// </summary>
		public void SelectObject(BaseObject obj)
		{
			SelectedObject = obj;
		}

		public void ResetSelectedObject()
		{
			SelectedObject = null;
		}

		/// <summary>
		/// These two events have no initialiser, so they are checked for null before invoking.
		/// </summary>
		public void BeforeObjectDestroyed(BaseObject obj)
		{
			if (event_beforeObjectDestroyed != null)
			{
				event_beforeObjectDestroyed(obj);
			}
		}

		public void AfterObjectCreated(BaseMapObject obj)
		{
			if (event_afterObjectCreated != null)
			{
				event_afterObjectCreated(obj);
			}
		}

		public void Pick_HiddenObject()
		{
			event_pick_HiddenObject();
		}

		public void movableObst()
		{
			event_MovableObst();
		}

		public void Remove_Fern()
		{
			event_Fern();
		}

		/// <summary>
		/// Adds to the coins of the profile entry indexed by selectedId, saves at once, then
		/// notifies listeners. Example: 10 coins plus 5 is 15, saved before coinsCountChanged
		/// fires, so listeners see the stored value.
		/// </summary>
		public void IncreaseCoins(int toIncrease)
		{
			PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins += toIncrease;
			PlayerProfile.Instance.Save();
			coinsCountChanged();
		}

		/// <summary>
		/// The amount is subtracted as given, with no comparison here against the current balance;
		/// 3 coins minus 5 leaves -2.
		/// </summary>
		public void DecreaseCoins(int toDecrease)
		{
			PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins -= toDecrease;
			PlayerProfile.Instance.Save();
			coinsCountChanged();
		}

		/// <summary>
		/// Raises the level event with a caller-given number. Unlike OnLevelStart, it leaves the
		/// selection alone.
		/// </summary>
		public void LevelStarted(int levelNumber)
		{
			if (event_levelStarted != null)
			{
				event_levelStarted(levelNumber);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Falls back to the selection and returns false when there is none. Only the worker counts
		/// of the action's cost are sent to ObjectsManager, so food, wood or stone never affect
		/// reachability.
		/// </summary>
		public bool PathExists(ActionType action, BaseObject objToWork = null)
		{
			if (objToWork == null)
				objToWork = selectedObject;

			if (objToWork == null)
				return false;

			ResourcesAmount temp = GetWorkersAmountForAction(objToWork, action);
			return wqLocalSingletonBehaviour<ObjectsManager>.I.PathExists(objToWork, temp);
		}

		/// <summary>
		/// Takes the full action cost and trims it with ResetAllButWorkers; the result is what the
		/// path check receives.
		/// </summary>
		public ResourcesAmount GetWorkersAmountForAction(BaseObject objToWork, ActionType action)
		{
			ResourcesAmount temp = GetResourcesAmountForAction(action, objToWork);
			temp.ResetAllButWorkers();

			return temp;
		}

		/// <summary>
		/// Returns null only when neither obj nor a selection exists; otherwise it always returns
		/// an amount, empty when no rule matches. Rules are tested in order and the first match
		/// wins, so special cases must stay above general ones. Example: Act_Res_Take on a Hall is
		/// priced at 358, never by the general Act_Res_Take rule at 364.
		/// </summary>
		public ResourcesAmount GetResourcesAmountForAction(ActionType action, BaseObject obj = null)
		{
			if (obj == null)
				obj = selectedObject;

			if (obj == null)
				return null;

			// Fixed upgrade cost for the Obj_Sheepfold01 tier: 1 worker, 2 food, 4 wood.
			if (obj.ObjectType == ObjectType.Obj_Sheepfold01 && action == ActionType.Act_Obj_Upgrade)
				return new ResourcesAmount { worker = 1, food = 2, wood = 4 };

			// Copies the hall's res_from amounts and adds one worker to carry out the exchange.
			if (obj.IsHall && action == ActionType.Act_Res_Take)
				return new ResourcesAmount((obj as Hall).res_from) { worker = 1};

			if (obj.IsProductionBuilding && action == ActionType.Act_Obj_SpeedUpProduction)
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetSpeedUpProductionCost();

			if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
			{
				// A waterlily with additionalInfo_1 equal to 1 is priced with the kraken removal
				// cost instead of its obstacle type's cost.
				if (obj.IsWaterlily && obj.additionalInfo_1 == 1)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetRemoveKrakenCost();
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetObstRemoveCost(obj.ObjectType);
			}
			if (action == ActionType.Act_Movable_Catch)
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetMovableCatchCost();

			// Dead trees use the restore cost and towers the burn cost; the listed restorable
			// types are priced by their own ObjectType.
			if (action == ActionType.Act_Obj_Build)
			{
               

				if (obj.IsDeadTree)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetTreeRestoreCost();
				if (obj.IsGardenTree)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsStoneheadge)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsMagicTree)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsWaterColumn || obj.ObjectType == ObjectType.Obj_Well)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsBeeHives)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsFishNet)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsFlowerBed)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsFlowerDryBed)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsTower)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetSignalTowerBurnCost();
				if (obj.IsWharf)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsPortal)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsAltar)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsStatue)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsCableway)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsCastle)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);
				if (obj.IsGrandmaHouse || obj.IsBigPortal || obj.IsFinalBuilding || obj.IsMushroom || obj.IsFlowerMulti ||
				    obj.IsFinalStatue || obj.IsSwan || obj.IsShop || obj.IsSnow)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(obj.ObjectType);

				// Any object not matched above is cast to BuildingArea and priced by objToBuild,
				// the type it will become.
				ObjectType objToBuild = (obj as BuildingArea).objToBuild;
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetBuildingCost(objToBuild);

			}

			// Garden trees use the grow cost; every other object is treated as a BaseBuilding and
			// priced by its type and current level.
			if (action == ActionType.Act_Obj_Upgrade)
			{
				if (obj.IsGardenTree)
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetTreeGrowCost();
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetUpgradeCost(obj.ObjectType, (obj as BaseBuilding).level);
			}

			if (obj.IsGremlin && action == ActionType.Act_Obj_Demolish)
				return new ResourcesAmount { wizard = 1 };

			// Work costs depend on the object and on its current step. A step without a listed
			// table gives an empty amount; for example, a BigPortal at step 3 costs nothing.
			if (action == ActionType.Act_Obj_Work)
			{
				ResourcesAmount resources = new ResourcesAmount();
				if ((obj as Farm) != null && (obj as Farm).farmState == FarmState.Dry)
				{
					// One fireman, matching the one-fireman path test to a water column used when
					// a dry farm is selected.
					resources.fireman = 1;
				}
				else if ((obj as WaterColumn) != null && (obj as WaterColumn).ObjectType == ObjectType.Obj_Well && (obj as WaterColumn).isDestroyed == false &&
				         (obj as WaterColumn).activated == false)
				{
					// An intact, not yet activated well costs 2 firemen, 15 stone and 20 food to
					// start.
					resources.fireman = 2;
					resources.stone = 15;
					resources.food = 20;
				}
				else if ((obj as Portal) != null && (obj as Portal).Activated == false)
				{
					resources.worker = 1;
					resources.food = 15;
					resources.stone = 20;
				}
				else if ((obj as BigPortal) != null)
				{
					// Snow below uses the same step 1 and step 2 figures as BigPortal.
					if ((obj as BigPortal).CurrentStep == 1)
					{
						resources.fireman = 2;
						resources.food = 20;
						resources.stone = 25;
						resources.wood = 20;
					}
					if ((obj as BigPortal).CurrentStep == 2)
					{
						resources.fireman = 3;
						resources.food = 30;
						resources.stone = 25;
						resources.wood = 40;
					}
				}
				else if ((obj as Snow) != null)
				{
					if ((obj as Snow).CurrentStep == 1)
					{
						resources.fireman = 2;
						resources.food = 20;
						resources.stone = 25;
						resources.wood = 20;
					}
					if ((obj as Snow).CurrentStep == 2)
					{
						resources.fireman = 3;
						resources.food = 30;
						resources.stone = 25;
						resources.wood = 40;
					}
				}
				else if ((obj as Swan) != null)
				{
					if ((obj as Swan).CurrentStep == 1)
					{
						resources.fireman = 2;
						resources.food = 20;
						resources.stone = 10;
						resources.wood = 40;
					}
				}
				else if ((obj as GrandmaHouse) != null)
				{
					if ((obj as GrandmaHouse).CurrentStep == 1)
					{
						resources.fireman = 3;
						resources.food = 30;
						resources.wood = 25;
						resources.stone = 15;
					}
					if ((obj as GrandmaHouse).CurrentStep == 2)
					{
						// Step 2 of GrandmaHouse is the only step that needs both firemen and
						// workers.
						resources.fireman = 2;
						resources.worker = 2;
						resources.food = 30;
						resources.wood = 25;
						resources.stone = 15;
					}
				}
				else if ((obj as FlowerMulti) != null)
				{
					if ((obj as FlowerMulti).CurrentStep == 1)
					{
						resources.fireman = 2;
						resources.food = 5;
						resources.gem = 10;
						resources.stone = 15;
					}
				}
				else if ((obj as MushroomHouse) != null)
				{
					if ((obj as MushroomHouse).CurrentStep == 1)
					{
						resources.wizard = 3;
						resources.gem = 3;
					}
				}
				else if ((obj as FinalHouse) != null)
				{
					if ((obj as FinalHouse).CurrentStep == 1)
					{
						resources.fireman = 3;
						resources.food = 20;
						resources.stone = 20;
					}
					if ((obj as FinalHouse).CurrentStep == 2)
					{
						resources.wizard = 3;
						resources.food = 30;
						resources.gem = 20;
					}
				}
				else if ((obj as Shop) != null)
				{
					if ((obj as Shop).CurrentStep == 1)
					{
						resources.fireman = 3;
						resources.food = 20;
						resources.stone = 20;
					}
					if ((obj as Shop).CurrentStep == 2)
					{
						resources.worker = 3;
						resources.food = 30;
						resources.gem = 20;
					}
				}
				else if ((obj as FinalStatue) != null)
				{
					if ((obj as FinalStatue).CurrentStep == 1)
					{
						resources.fireman = 2;
						resources.food = 20;
						resources.stone = 20;
					}
					if ((obj as FinalStatue).CurrentStep == 2)
					{
						resources.worker = 3;
						resources.food = 30;
						resources.gem = 20;
					}
					// FinalStatue is the only staged object here with a third priced step.
					if ((obj as FinalStatue).CurrentStep == 3)
					{
						resources.fireman = 3;
						resources.food = 40;
						resources.gem = 20;
					}
				}
				else
				{
					// Any other object that offers work, such as a farm ready to harvest, needs a
					// single worker.
					resources.worker = 1;
				}
				return resources;
			}
			// Actions not covered above, Act_None included, are free.
			return new ResourcesAmount();
		}

		/// <summary>
		/// Unlike its siblings, this method has no fallback to the selection, so obj must be
		/// non-null. Rules are tested in order; gremlins and upgrades give nothing, and anything
		/// unmatched uses the data manager's table for the object's own type.
		/// </summary>
		public ResourcesAmount GetReward(ActionType action, BaseObject obj)
		{
			if (obj.IsHall && action == ActionType.Act_Res_Take)
				return new ResourcesAmount((obj as Hall).res_to);

			if (obj.IsObstacle && action == ActionType.Act_Obst_Remove)
				return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, action);

			if (obj.IsProductionBuilding || obj.IsFarm)
			{
				if (action == ActionType.Act_Obj_Work)
				{
					Farm currentFarm = obj as Farm;
					// A farm using the Dry mechanic gives no reward while its production is still
					// in progress.
					if (currentFarm != null && currentFarm.farmState == FarmState.ProductionInProgress && currentFarm.FarmMechanic == FarmMechanic.Dry)
						return new ResourcesAmount();
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, action);
				}
            }
			if (action == ActionType.Act_Obj_Build)
			{
                if (obj.IsHouse)
                    return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, action);

                if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
				{
					// A building place is rewarded as the type it will build, not as the place
					// itself.
					ObjectType objToBuild = (obj as BuildingArea).objToBuild;
					return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(objToBuild, action);
				}
			}

			if (obj.IsGremlin)
				return new ResourcesAmount();

			if (action == ActionType.Act_Obj_Upgrade)
				return new ResourcesAmount();

		    return wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, action);
        }

		/// <summary>
		/// Returns Act_None when the object already runs a passive action and ignoreCurrentAction
		/// is false. Otherwise the first matching branch decides. Many restorable objects offer
		/// Act_Obj_Build only until restored, then Act_None.
		/// </summary>
		public ActionType GetAvailableAction(BaseObject obj, bool ignoreCurrentAction)
		{
			ActionType result = ActionType.Act_None;

			if (obj.currentAction_passive != ActionType.Act_None && !ignoreCurrentAction)
				return result;

			// Only the Obj_Sheepfold01 tier short-circuits to an upgrade; other sheepfold types
			// fall through to the general checks.
			if (GameConsts.IsSheepfold(obj.ObjectType))
			{
				Assets.Scripts.Objects.MapObjects.Sheepfold sheepFold = (Assets.Scripts.Objects.MapObjects.Sheepfold)obj;
				if (sheepFold.ObjectType == ObjectType.Obj_Sheepfold01)
					return ActionType.Act_Obj_Upgrade;
			}
			if (GameConsts.IsSheep(obj.ObjectType))
				return ActionType.Act_Movable_Catch;

			if (obj.IsObstacle)
				result = ActionType.Act_Obst_Remove;
			else if (obj.IsResource)
				result = ActionType.Act_Res_Take;
			else if (obj.IsBuildingPlace)
				result = ActionType.Act_Obj_Build;
			else if (obj.IsProductionBuilding || obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse ||
			         obj.IsDevocote)
			{
				// Upgrades are offered only below maxLevel and when the level data contains
				// ObjectType + 1, the next tier's enum value. Example: level 1 of max 3, with that
				// type present, gives Act_Obj_Upgrade.
				if ((obj as BaseBuilding).level < (obj as BaseBuilding).maxLevel && wqLocalSingletonBehaviour<LevelDataManager>.I.IsBuildingPresent(obj.ObjectType + 1))
					result = ActionType.Act_Obj_Upgrade;
			}
			else if (obj.IsFarm)
			{
				Farm farm = obj as Farm;
				// Destroyed farms are repaired through an upgrade; dry or harvest-ready farms
				// offer work; other states offer nothing.
				if (farm.farmState == FarmState.Destroyed)
					result = ActionType.Act_Obj_Upgrade;
				else if (farm.farmState == FarmState.Dry || farm.farmState == FarmState.ReadyToCollectHarvest)
					result = ActionType.Act_Obj_Work;
			}
			else if (obj.IsDeadTree)
			{
				if ((obj as DeadTree).isRestored == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsGardenTree)
			{
				GardenTree temp = obj as GardenTree;
				if (temp.state == GardenTree.State.bed)
					result = ActionType.Act_Obj_Build;
				else if (temp.state == GardenTree.State.sprout)
					result = ActionType.Act_Obj_Upgrade;
			}
			else if (obj.IsStoneheadge)
			{
				if ((obj as Stoneheadge).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsMagicTree)
			{
				if ((obj as MagicTree).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}

            else if (obj.IsBeeHives)
            {
                if ((obj as Beehives).isRestore == false)
                    result = ActionType.Act_Obj_Build;
            }
            else if (obj.IsFishNet)
            {
                if ((obj as FishNet).isRestore == false)
                    result = ActionType.Act_Obj_Build;
            }
            else if (obj.IsFlowerBed)
            {
                if ((obj as FishNet).isRestore == false)
                    result = ActionType.Act_Obj_Build;
            }
            else if (obj.IsFlowerDryBed)
            {
                if ((obj as FishNet).isRestore == false)
                    result = ActionType.Act_Obj_Build;
            }
            else if (obj.IsTower)
			{
				if ((obj as Tower).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsWharf)
			{
				if ((obj as Wharf).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsPortal)
			{
				// A portal not yet rebuilt offers work (1 worker, 15 food, 20 stone); once rebuilt
				// but inactive it offers a build; after that, nothing.
				if ((obj as Portal).Rebuilded == false)
					result = ActionType.Act_Obj_Work;
				else if ((obj as Portal).Activated == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsBigPortal || obj.IsGrandmaHouse || obj.IsMushroom || obj.IsFinalBuilding || obj.IsFlowerMulti ||
			         obj.IsFinalStatue || obj.IsSwan || obj.IsShop || obj.IsSnow)
			{
				// Step 0 means not started, so a build is offered; each later step offers work
				// until HighestState is reached.
				if ((obj as HighGradableObject).CurrentStep == 0)
					result = ActionType.Act_Obj_Build;
				else if ((obj as HighGradableObject).HighestState == false)
					result = ActionType.Act_Obj_Work;
			}
			else if (obj.IsAltar)
			{
				if ((obj as Altar).isRestored == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsStatue)
			{
				if ((obj as Statue).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsCableway)
			{
				if ((obj as Cableway).isRestore == false)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsWaterColumn || obj.ObjectType == ObjectType.Obj_Well)
			{
				// An intact, inactive well offers work. The isDestroyed test runs afterwards, so a
				// destroyed well or column gets Act_Obj_Build either way.
				if (obj.ObjectType == ObjectType.Obj_Well)
				{
					WaterColumn d = (WaterColumn)obj;
					if (d.isDestroyed == false && d.activated == false)
						result = ActionType.Act_Obj_Work;
				}
				if ((obj as WaterColumn).isDestroyed)
					result = ActionType.Act_Obj_Build;
			}
			else if (obj.IsHall)
				result = ActionType.Act_Res_Take;
			else if (obj.IsGremlin)
				result = ActionType.Act_Obj_Demolish;
			else if (obj.IsCastle)
				if ((obj as Castle).isRestore == false)
					result = ActionType.Act_Obj_Build;

			return result;
		}

		/// <summary>
		/// Falls back to the selection and returns false without one. Garden trees need a reachable
		/// water source in every state here, unlike OnSelectedObjectChanged, which asks only for
		/// sprouts. The no-well panel is shown as a side effect, and no path to the object itself
		/// is tested.
		/// </summary>
		public bool CheckIfActionCanBeDone(ActionType action, BaseObject obj = null)
		{
			if (obj == null)
				obj = selectedObject;

			if (obj == null)
				return false;

			Farm tempFarm = obj as Farm;
			bool _barnNeedsWater = tempFarm != null && tempFarm.farmState == FarmState.Dry;
			if (obj.IsGardenTree || _barnNeedsWater)
			{
				List<WaterColumn> temp = wqLocalSingletonBehaviour<ObjectsManager>.I.waterColumnsList.Where((a) => !a.isDestroyed)
					.ToList();
				if (_barnNeedsWater)
					temp = temp.Where(p => p.ObjectType == ObjectType.Obj_WaterColumn).ToList();
				if (temp.Count == 0 ||
					temp.FirstOrDefault(x => wqLocalSingletonBehaviour<ObjectsManager>.I.PathExists(x, new ResourcesAmount { fireman = 1 })) == null)
				{
					wqLocalSingletonBehaviour<ActionPanelsManager>.I.ShowPanel_NoWell(obj);
					return false;
				}
			}

			ResourcesAmount resourcesForAction = GetResourcesAmountForAction(action, obj);
			// True when the player's resources cover the full cost of the action.
			return Player.I.ResourcesHave.IsEnoughResources(resourcesForAction, false);
		}

		#endregion
	}
}
