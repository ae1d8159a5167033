/*
 * Tracks a level's goal tasks, up to six, and announces when all of them are met. LoadData copies
 * task types and targets into parallel arrays and maps each slot to the resource or object type
 * that advances it. It then subscribes to player resource changes and to object create and destroy
 * events, which ClearAll and DoDestroy undo. Progress accumulates in taskHaveAmount, written by
 * those handlers and by the public On... methods called from elsewhere. Each progress change
 * queues CheckIfTasksCompleted through Schedule.Action, and that method raises
 * event_tasksCompleted once every slot has reached its target.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;
using TimeManagerEngine;
using UnityEngine;

namespace TimeManagerEngine
{
	public class TaskManager : wqLocalSingletonBehaviour<TaskManager>
	{
		/// <summary>
		/// Number of task slots; LoadData ignores level tasks past this count.
		/// </summary>
		private static readonly int maxNumTasks = 6;

		/// <summary>
		/// Copied from the level's end condition in LoadData and zeroed in ClearAll; nothing else
		/// in this class reads them.
		/// </summary>
		[HideInInspector] public int endConditionAmountTotal = 0;
		[HideInInspector] public int endCodtitionAmount03 = 0;
		[HideInInspector] public int endCodtitionAmount02 = 0;
		[HideInInspector] public int endCodtitionAmount01 = 0;
		/// <summary>
		/// Parallel arrays indexed by task slot: taskType holds a TaskType as int, taskAmount the
		/// target, and taskHaveAmount the progress. A slot LoadData never fills keeps type 0 and
		/// target 0, so it always counts as met.
		/// </summary>
		[HideInInspector] public int[] taskType = new int[maxNumTasks];
		[HideInInspector] public int[] taskAmount = new int[maxNumTasks];
		[HideInInspector] public int[] taskHaveAmount = new int[maxNumTasks];

		/// <summary>
		/// Raised by CheckIfTasksCompleted when all targets are met, and unconditionally by
		/// Edt_ForceWin.
		/// </summary>
		public event Action event_tasksCompleted;

		/// <summary>
		/// Raised after LoadData and whenever a slot's progress count is written, sometimes several
		/// times in one handler.
		/// </summary>
		public event Action event_taskChanged;
		/// <summary>
		/// Raised on every completion check, every TryFinishTask call and every object destroy
		/// event, and for the listed graded or special objects on creation.
		/// </summary>
		public event Action event_stepChanged;

		/// <summary>
		/// In this class LoadData only raises the highest values for certain task types, and
		/// ClearAll leaves all of them untouched. The current values are not written here.
		/// </summary>
		[HideInInspector] public int CurrentStep = 0;
		[HideInInspector] public int HighestStep = 0;

		[HideInInspector] public int currentSnow = 0;

		[HideInInspector] public int currentSwan = 0;
		[HideInInspector] public int highestSwan = 0;

		[HideInInspector] public int currentDevocote = 0;
		[HideInInspector] public int highestDevocote = 0;

		[HideInInspector] public int currentShop = 0;
		[HideInInspector] public int highestShop = 0;

		/// <summary>
		/// Keys are task slot indexes. The switch in AddToDictionaries puts each slot into at most
		/// one of the two maps, and slots with no matching case appear in neither.
		/// </summary>
		Dictionary<int, ResourceType> resoursesIndexes = new Dictionary<int, ResourceType>();
		Dictionary<int, ObjectType> objectsIndexes = new Dictionary<int, ObjectType>();

		/// <summary>
		/// Field loop counter shared by LoadData and the resource handler.
		/// </summary>
		int i;

		/// <summary>
		/// Only the Player subscription is removed here; the GameLogicManager handlers are removed
		/// by ClearAll.
		/// </summary>
		public override void DoDestroy()
		{
			Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
			base.DoDestroy();
		}

		/// <summary>
		/// Resets slots, maps and end amounts, and unsubscribes all three handlers.
		/// GameLogicManager.I is only touched when Inited reports true.
		/// </summary>
		public void ClearAll()
		{
			endConditionAmountTotal = 0;
			endCodtitionAmount03 = 0;
			endCodtitionAmount02 = 0;
			endCodtitionAmount01 = 0;
			for (int i = 0 ; i < maxNumTasks ; ++i)
			{
				taskType[i] = 0;
				taskAmount[i] = 0;
				taskHaveAmount[i] = 0;
			}
			objectsIndexes.Clear();
			resoursesIndexes.Clear();
			Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
			if (GameLogicManager.Inited)
			{
				GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
				GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
			}
		}

		/// <summary>
		/// ClearAll must run first when reloading. Dictionary.Add throws ArgumentException on a
		/// slot index already mapped, and repeating the += subscriptions would make each event
		/// count progress twice.
		/// </summary>
		public void LoadData(LDStartCondition start_condition, LDEndCondition end_condition, List<LDTask> level_tasks)
		{

			endConditionAmountTotal = end_condition.end_condition_total;
			endCodtitionAmount03 = end_condition.end_condition_amount03;
			endCodtitionAmount02 = end_condition.end_condition_amount02;
			// The first threshold is raised to at least the total: amount01 5 with total 8 stores
			// 8.
			endCodtitionAmount01 = Mathf.Max(end_condition.end_condition_amount01, endConditionAmountTotal);
            for (i = 0 ; i < level_tasks.Count ; i++)
            {
                if (i >= maxNumTasks)
                {
                    break;
                }

                taskType[i] = level_tasks[i].task_type;
                taskAmount[i] = level_tasks[i].task_amount;
                taskHaveAmount[i] = 0;

                // Later tasks in the list can overwrite these: a grade_final_statue task in slot 0
                // sets HighestStep to 4, and a grade_shop task in slot 2 then lowers it to 3.
                if (taskType[i] == (int)TaskType.build_devocote01
                    || taskType[i] == (int)TaskType.build_devocote02
                    || taskType[i] == (int)TaskType.build_devocote03)
                    highestDevocote = 2;

                if (taskType[i] == (int)TaskType.grade_swan)
                    highestSwan = 2;

                if (taskType[i] == (int)TaskType.grade_final_statue)
                    HighestStep = 4;
                if (taskType[i] == (int)TaskType.grade_big_portal ||
                    taskType[i] == (int)TaskType.grade_grandma_house ||
                    taskType[i] == (int)TaskType.grade_mushroom_house ||
                    taskType[i] == (int)TaskType.grade_final_house||
                    taskType[i] == (int)TaskType.grade_shop ||
                    taskType[i] == (int)TaskType.grade_snow)
                    HighestStep = 3;

                if (taskType[i] == (int)TaskType.grade_shop)
                    highestShop = 3;

                AddToDictionaries(i);
            }
            // Subscribing only after all slots and maps are filled means the first event seen
            // already has the full task list to match against.
            Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
            GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
            GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;

            // A single notification for the whole load lets listeners show the new task list at
            // once.
            if (event_taskChanged != null)
                event_taskChanged();
        }

        /// <summary>
        /// Maps a slot's task type to what advances it: gather tasks to a ResourceType and all
        /// others to an ObjectType. Some task types share a target: burn_signal_fire and
        /// grade_lighthouse both use Obj_Tower, and restore_well and activate_well both use
        /// Obj_Well.
        /// </summary>
        void AddToDictionaries(int index)
        {
            switch ((TaskType)taskType[index])
            {
                case TaskType.build_fireman_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse01);
                    break;
                case TaskType.build_fireman_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse02);
                    break;
                case TaskType.build_fireman_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse03);
                    break;
                case TaskType.build_mill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill01);
                    break;
                case TaskType.build_mill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill02);
                    break;
                case TaskType.build_mill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill03);
                    break;
                // A restore_sheepfold task advances when an Obj_Sheepfold02 object is created or
                // destroyed.
                case TaskType.restore_sheepfold:
                    objectsIndexes.Add(index, ObjectType.Obj_Sheepfold02);
                    break;
                case TaskType.build_devocote01:
                    objectsIndexes.Add(index, ObjectType.Obj_devocote01);
                    break;
                case TaskType.build_devocote02:
                    objectsIndexes.Add(index, ObjectType.Obj_devocote02);
                    break;
                case TaskType.build_devocote03:
                    objectsIndexes.Add(index, ObjectType.Obj_devocote03);
                    break;
                case TaskType.build_mine01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine01);
                    break;
                case TaskType.build_mine02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine02);
                    break;
                case TaskType.build_mine03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine03);
                    break;
                case TaskType.build_quarry01:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry01);
                    break;
                case TaskType.build_quarry02:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry02);
                    break;
                case TaskType.build_quarry03:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry03);
                    break;
                case TaskType.build_sawmill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill01);
                    break;
                case TaskType.build_sawmill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill02);
                    break;
                case TaskType.build_sawmill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill03);
                    break;
                case TaskType.build_wizard_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse01);
                    break;
                case TaskType.build_wizard_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse02);
                    break;
                case TaskType.build_wizard_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse03);
                    break;
                case TaskType.build_worker_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_House01);
                    break;
                case TaskType.build_worker_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_House02);
                    break;
                case TaskType.build_worker_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_House03);
                    break;
                case TaskType.build_humorist_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse01);
                    break;
                case TaskType.build_humorist_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse02);
                    break;
                case TaskType.build_humorist_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse03);
                    break;

                //--------------------------------------

                case TaskType.gather_food:
                    resoursesIndexes.Add(index, ResourceType.Res_Food);
                    break;
                case TaskType.gather_coins:
                    resoursesIndexes.Add(index, ResourceType.Res_Coins);
                    break;
                case TaskType.gather_gem:
                    resoursesIndexes.Add(index, ResourceType.Res_Gem);
                    break;
                case TaskType.gather_stone:
                    resoursesIndexes.Add(index, ResourceType.Res_Stone);
                    break;
                case TaskType.gather_wood:
                    resoursesIndexes.Add(index, ResourceType.Res_Wood);
                    break;

                //--------------------------------------

                case TaskType.build_bridge:
                    objectsIndexes.Add(index, ObjectType.Obst_Bridge01);
                    break;
                case TaskType.remove_pit:
                    objectsIndexes.Add(index, ObjectType.Obst_Pit01);
                    break;
                case TaskType.remove_wood:
                    objectsIndexes.Add(index, ObjectType.Obst_Wood01);
                    break;
                // Snowdrift removal is tracked through the Obst_Wood04 object type, which the
                // destroy handler keeps as-is instead of folding it into Obst_Wood01.
                case TaskType.remove_snowdrift:
                    objectsIndexes.Add(index, ObjectType.Obst_Wood04);
                    break;
                case TaskType.remove_stone:
                    objectsIndexes.Add(index, ObjectType.Obst_Stone01);
                    break;
                case TaskType.remove_multi_stage_obstacle:
                    objectsIndexes.Add(index, ObjectType.Obst_multi_stage);
                    break;
                case TaskType.remove_swamp:
                    objectsIndexes.Add(index, ObjectType.Obst_Swamp01);
                    break;
                case TaskType.restore_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_DeadTree);
                    break;
                case TaskType.restore_farm:
                    objectsIndexes.Add(index, ObjectType.Obj_Farm01);
                    break;

                //--------------------------------------

                case TaskType.burn_signal_fire:
                    objectsIndexes.Add(index, ObjectType.Obj_Tower);
                    break;
                case TaskType.build_megalith:
                    objectsIndexes.Add(index, ObjectType.Obj_Stoneheadge);
                    break;
                case TaskType.take_seed:
                    objectsIndexes.Add(index, ObjectType.Obj_MagicTree);
                    break;
                case TaskType.plant_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_GardenTree);
                    break;
                case TaskType.restore_wharf:
                    objectsIndexes.Add(index, ObjectType.Obj_Wharf);
                    break;
                case TaskType.plant_waterlily:
                    objectsIndexes.Add(index, ObjectType.Obst_Waterlily);
                    break;
                case TaskType.enable_portal:
                    objectsIndexes.Add(index, ObjectType.Obj_Portal02);
                    break;
                case TaskType.restore_altar:
                    objectsIndexes.Add(index, ObjectType.Obj_Altar);
                    break;
                case TaskType.restore_beehive:
                    objectsIndexes.Add(index, ObjectType.Obj_Behives);
                    break;
                case TaskType.restore_well:
                    objectsIndexes.Add(index, ObjectType.Obj_Well);
                    break;
                case TaskType.restore_net:
                    objectsIndexes.Add(index, ObjectType.Obj_FishNet);
                    break;
                case TaskType.build_statue:
                    objectsIndexes.Add(index, ObjectType.Obj_Statue);
                    break;
                case TaskType.build_cableway:
                    objectsIndexes.Add(index, ObjectType.Obj_Cableway);
                    break;
                case TaskType.remove_troll:
                    objectsIndexes.Add(index, ObjectType.Obst_Troll);
                    break;
                case TaskType.restore_castle:
                    objectsIndexes.Add(index, ObjectType.Obj_Castle);
                    break;
                case TaskType.catch_sheep:
                    objectsIndexes.Add(index, ObjectType.Obj_Sheep);
                    break;
                case TaskType.grade_big_portal:
                    objectsIndexes.Add(index, ObjectType.Obj_big_portal);
                    break;
                case TaskType.grade_grandma_house:
                    objectsIndexes.Add(index, ObjectType.Obj_grandma_house);
                    break;
                case TaskType.restore_multi_flower:
                    objectsIndexes.Add(index, ObjectType.Obj_flower_multi);
                    break;
                case TaskType.grade_mushroom_house:
                    objectsIndexes.Add(index, ObjectType.Obj_mushroom_house);
                    break;
                case TaskType.grade_final_house:
                    objectsIndexes.Add(index, ObjectType.Obj_final_house);
                    break;
                case TaskType.grade_final_statue:
                    objectsIndexes.Add(index, ObjectType.Obj_final_statue);
                    break;
                case TaskType.grade_swan:
                    objectsIndexes.Add(index, ObjectType.Obj_swan);
                    break;
                case TaskType.grade_shop:
                    objectsIndexes.Add(index, ObjectType.Obj_shop);
                    break;
                case TaskType.activate_well:
                    objectsIndexes.Add(index, ObjectType.Obj_Well);
                    break;
                case TaskType.grade_flower_altar:
                    objectsIndexes.Add(index, ObjectType.Obj_flower_altar);
                    break;
                case TaskType.restore_flower01:
                    objectsIndexes.Add(index, ObjectType.Obj_flower_bed);
                    break;

                case TaskType.restore_dry_flower:
                    objectsIndexes.Add(index, ObjectType.Obj_flower_dry_bed);
                    break;
                    //--------------------
                case TaskType.grade_lighthouse:
                    objectsIndexes.Add(index, ObjectType.Obj_Tower);
                    break;
                case TaskType.grade_snow:
                    objectsIndexes.Add(index, ObjectType.Obj_snow);
                    break;
                default:
                    // Type 0 marks an empty slot and is skipped silently; any other unmapped type
                    // is only logged, and its slot stays out of both maps.
                    if (taskType[index] != 0)
                        Debug.LogError("Case for " + (TaskType)taskType[index] + " undefined");
                    break;
            }
        }

		/// <summary>
		/// Copies the player's current total for each gather slot rather than adding a delta, so
		/// progress follows holdings and drops when resources are spent. The argument is unused;
		/// values come from Player.I.ResourcesHave.
		/// </summary>
		void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
		{
			for (i = 0 ; i < maxNumTasks ; ++i)
			{
				if (resoursesIndexes.ContainsKey(i))
				{
					taskHaveAmount[i] = Player.I.ResourcesHave[(int)resoursesIndexes[i]];
					if (event_taskChanged != null)
						event_taskChanged();
				}
			}
			// The completion check is queued with a 0.1 delay through Schedule.Action instead of
			// being called directly.
			Schedule.Action(() => { CheckIfTasksCompleted(); }, 0.1f);
		}

		/// <summary>
		/// Each On... method advances only the first slot holding its task type. When the level has
		/// no such task, the failure from the invalid index is absorbed and logged by
		/// TryFinishTask's catch.
		/// </summary>
		public void OnWellActivated()
		{
			int index = taskType.IndexOf((int)TaskType.restore_well);
			TryFinishTask(index);
		}

		public void OnTrollDestroy()
		{
			int index = taskType.IndexOf((int)TaskType.remove_troll);
			TryFinishTask(index);
		}

        public void OnPortalActivated() {
            int index = taskType.IndexOf((int)TaskType.enable_portal);
            TryFinishTask(index);
        }

        public void OnBigPortalHighGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_big_portal);
            TryFinishTask(index);
        }


        public void OnGrandmaHighGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_grandma_house);
            TryFinishTask(index);
        }

        public void OnflowerMulti()
        {
            int index = taskType.IndexOf((int)TaskType.restore_multi_flower);
            TryFinishTask(index);
        }

        public void OnMushroomHighGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_mushroom_house);
            TryFinishTask(index);
        }

        public void OnFinalHouseHighGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_final_house);
            TryFinishTask(index);
        }

        public void OnFinalStatueGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_final_statue);
            TryFinishTask(index);
        }
        public void OnFinalShopGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_shop);
            TryFinishTask(index);
        }

        public void OnFinalSnowGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_snow);
            TryFinishTask(index);
        }


        public void OnSwanGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_swan);
            TryFinishTask(index);
        }

        public void OnFlowerAltarGrade() {
            int index = taskType.IndexOf((int)TaskType.grade_flower_altar);
            TryFinishTask(index);
        }

        public void OnFlowerRestore() {
            int index = taskType.IndexOf((int)TaskType.restore_flower01);
            TryFinishTask(index);
        }

        public void OnFlowerDryRestore() {
            int index = taskType.IndexOf((int)TaskType.restore_dry_flower);
            TryFinishTask(index);
        }

        public void OnLightHouseGrade()
        {
            int index = taskType.IndexOf((int)TaskType.grade_lighthouse);
            TryFinishTask(index);
        }

        /// <summary>
        /// Adds exactly one to the slot, raises both change events and queues a delayed completion
        /// check. Any exception, such as a bad index, is logged and swallowed, so callers never see
        /// it.
        /// </summary>
        void TryFinishTask(int taskIndex)
        {
            try
            {
                Debug.Log("Task index: " + taskIndex + " taskHaveAmount[taskIndex] " + taskHaveAmount[taskIndex]);
                taskHaveAmount[taskIndex]++;
                if (event_stepChanged != null)
                    event_stepChanged();
                if (event_taskChanged != null)
                    event_taskChanged();
                Schedule.Action(() => { CheckIfTasksCompleted(); }, 0.1f);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Farm objects of any kind count as Obj_Farm01, and a garden tree counts only once it has
        /// reached the tree state.
        /// </summary>
        void Handleevent_afterObjectCreated(BaseObject obj)
        {
            ObjectType type = obj.ObjectType;
            if (obj.IsFarm)
                type = ObjectType.Obj_Farm01;
            if (obj.IsGardenTree && (obj as GardenTree).state != GardenTree.State.tree)
                return;

            // These objects only raise event_stepChanged on creation and are never counted here.
            // Their tasks advance through the On... methods; the well is also excluded, so a
            // restore_well task advances only through OnWellActivated.
            if (obj.IsGrandmaHouse || obj.IsBigPortal || obj.IsSwan || obj.IsShop || obj.IsSnow || obj.IsMushroom || obj.IsFinalBuilding || obj.IsFinalStatue || obj.ObjectType == ObjectType.Obj_Well
                || obj.IsFlowerBed || obj.IsFlowerDryBed || obj.IsFlowerMulti)
            {
                if (event_stepChanged != null)
                    event_stepChanged();
                return;
            }

            // Every slot mapped to the created type advances by one. Two slots with the same
            // object type therefore both move on a single creation.
            foreach (var item in objectsIndexes.Keys)
            {
                if (objectsIndexes[item] == type)
                {
                    taskHaveAmount[item]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }
            Schedule.Action(() => { CheckIfTasksCompleted(); }, 0.1f);
        }

        /// <summary>
        /// event_stepChanged fires even for objects that are then skipped. A waterlily with
        /// additionalInfo_1 equal to 1 is never counted, and a multi-stage obstacle counts only
        /// once ReadyToDestroy is true.
        /// </summary>
        void Handleevent_beforeObjectDestroyed(BaseObject obj)
        {
            if (event_stepChanged != null)
                event_stepChanged();
            ObjectType type = obj.ObjectType;
            if (obj.IsWaterlily && obj.additionalInfo_1 == 1) return;
            if (obj.ObjectType == ObjectType.Obst_multi_stage && !(obj as Obstacle).ReadyToDestroy)
                return;

            // Staged obstacle variants fold into their first stage: destroying Obst_Pit03 advances
            // a remove_pit task mapped to Obst_Pit01. Types not listed keep their own value, so
            // destroying Obj_Sheep advances catch_sheep.
            if (obj.ObjectType == ObjectType.Obst_Pit02 || obj.ObjectType == ObjectType.Obst_Pit03)
                type = ObjectType.Obst_Pit01;
            else if (obj.ObjectType == ObjectType.Obst_Wood02 || obj.ObjectType == ObjectType.Obst_Wood03)
                type = ObjectType.Obst_Wood01;
            else if (obj.ObjectType == ObjectType.Obst_Wood04)
                type = ObjectType.Obst_Wood04;
            else if (obj.ObjectType == ObjectType.Obst_Stone02 || obj.ObjectType == ObjectType.Obst_Stone03)
                type = ObjectType.Obst_Stone01;
            else if (obj.ObjectType == ObjectType.Obst_Swamp02 || obj.ObjectType == ObjectType.Obst_Swamp03)
                type = ObjectType.Obst_Swamp01;
            else if (obj.ObjectType == ObjectType.Obst_Bridge02 || obj.ObjectType == ObjectType.Obst_Bridge03 || obj.ObjectType == ObjectType.Obst_Bridge04)
                type = ObjectType.Obst_Bridge01;
            else if( obj.ObjectType == ObjectType.Obst_multi_stage)
                type = ObjectType.Obst_multi_stage;

            foreach (var item in objectsIndexes.Keys)
            {
                if (objectsIndexes[item] == type)
                {
                    taskHaveAmount[item]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }
            Schedule.Action(() => { CheckIfTasksCompleted(); }, 0.1f);
        }

        /// <summary>
        /// Checks all six slots and stops at the first one below target. With targets 3 and 0 and
        /// progress 2, it returns false; one more unit makes it true. Completion is not remembered,
        /// so every later check that finds all targets met raises the event and stops the timer
        /// again.
        /// </summary>
        bool CheckIfTasksCompleted()
        {
            if (event_stepChanged != null)
                event_stepChanged();
            for (int i = 0 ; i < taskAmount.Length ; ++i)
            {
                if (taskHaveAmount[i] < taskAmount[i])
                    return false;
            }
            // The timer is stopped only when someone is subscribed to event_tasksCompleted.
            if (event_tasksCompleted != null)
            {
                TimerPanel.Instance.StopTimer();
                event_tasksCompleted();
            }
            return true;
        }

        /// <summary>
        /// Raises completion without checking any targets and without stopping the timer.
        /// </summary>
        public void Edt_ForceWin()
        {
            if (event_tasksCompleted != null)
                event_tasksCompleted();
        }
    }
}
