/*
 * Awards achievements in response to game events, queues them for on-screen display one at a time,
 * and saves progress through Player. DoAwake subscribes the hidden-object handler unconditionally
 * and every other handler only when trophies are enabled; DoDestroy removes the same
 * subscriptions. Every award goes through EarnAchievement, which marks the slot in
 * Player.I.achievements, appends the type to showList and earnedList, and then checks the
 * all-trophies threshold. Update then drains showList into the panel, one entry each time the
 * panel is not animating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class AchievementManager : wqLocalSingletonBehaviour<AchievementManager>
	{
		public GameAchievementPanel panel;

		/// <summary>
		/// These are class-level loop indices: i is used by Handleevent_taskChanged, j by
		/// CheckAllTrophieEarned, n by Handleevent_tasksCompleted.
		/// </summary>
		int i = 0;
		int j = 0;
		int n = 0;
		int counter = 0;
		int counter2 = 0;

		/// <summary>
		/// FIFO of achievements waiting for display; Update takes index 0 only while the panel is
		/// idle, so several awards earned in one frame appear one after another.
		/// </summary>
		List<AchievementType> showList = new List<AchievementType>();
		[HideInInspector]
		public List<AchievementType> earnedList = new List<AchievementType>();

		public override void DoAwake ()
		{
			GameLogicManager.I.event_pick_HiddenObject += Handlevent_HiddenObject;

			if (ProjectSettings.I.isTrophiesEnabled)
			{
				Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
				GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
				GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;
				GameLogicManager.I.event_MovableObst += Handlevent_MovableObst;
				GameLogicManager.I.event_Fern += Handlevent_Fern;

				TaskManager.I.event_taskChanged += Handleevent_taskChanged;
				TaskManager.I.event_tasksCompleted += Handleevent_tasksCompleted;

				BoostsManager.I.event_boostUsed += Handleevent_boostUsed;

				EnemyManager.I.gremlinAchievement += Handleevent_gremlinWasDestroied;
			}
		}

		public override void DoDestroy ()
		{
			// Each GameLogicManager, TaskManager, BoostsManager and EnemyManager unsubscription
			// runs only when that singleton reports Inited, while Player.I and ProjectSettings.I
			// are used without such a check.
			if (GameLogicManager.Inited) {
				GameLogicManager.I.event_pick_HiddenObject -= Handlevent_HiddenObject;
			}

			if (ProjectSettings.I.isTrophiesEnabled) {
				Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;

				if (GameLogicManager.Inited) {
					GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
					GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
					GameLogicManager.I.event_MovableObst -= Handlevent_MovableObst;
					GameLogicManager.I.event_Fern -= Handlevent_Fern;
				}

				if (TaskManager.Inited) {
					TaskManager.I.event_taskChanged -= Handleevent_taskChanged;
					TaskManager.I.event_tasksCompleted -= Handleevent_tasksCompleted;
				}

				if (BoostsManager.Inited) {
					BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
				}

				if (EnemyManager.Inited) {
					EnemyManager.I.gremlinAchievement -= Handleevent_gremlinWasDestroied;
				}
			}

			base.DoDestroy();
		}

		public void OpenAll(){
			// The loop stops one short of the enum's value count and casts the index, so with 31
			// enum values it awards indices 0 to 29 and skips the last declared position.
			for (int i = 0; i < Enum.GetValues (typeof(AchievementType)).Length-1; i++) {
				EarnAchievement ((AchievementType)i);
			}
		}

		void Update(){
			if (panel != null) {
				if (showList != null) {
					if (showList.Count > 0) {
						// Waiting for the panel to finish keeps each popup from replacing the one
						// still animating.
						if (!panel.IsAnimate) {
							panel.Show (showList[0]);
							showList.RemoveAt (0);
						}
					}
				}
			}
		}

		public void EarnAchievement(AchievementType type)
		{
			if (ProjectSettings.I.isTrophiesEnabled) {
				// A slot value below 1 means not yet earned; setting it to 1 makes repeat calls
				// add nothing to the lists, although the all-trophies check and Save still run on
				// every call.
				if (Player.I.achievements [(int)type] < 1) {
					Player.I.achievements [(int)type] = 1;
					showList.Add (type);
					earnedList.Add (type);
				}

				CheckAllTrophieEarned ();
			}

			// Save runs on every call, even when trophies are disabled and nothing changed.
			Player.I.Save();
		}

		void CheckAllTrophieEarned()
		{
			// Counting runs only while AllTrophies is unearned, so its own slot is below 1 and
			// never counted; once 30 other slots reach 1, AllTrophies is set and queued directly
			// rather than through EarnAchievement.
			if (Player.I.achievements[(int)AchievementType.AllTrophies] < 1){
				counter2 = 0;
				for (j = 0; j <  Player.I.achievements.Length; j++) {
					if (Player.I.achievements [j] >= 1) {
						counter2++;
					}
				}

				if (counter2 >= 30) {
					Player.I.achievements[(int)AchievementType.AllTrophies] = 1;
					showList.Add (AchievementType.AllTrophies);
					earnedList.Add (AchievementType.AllTrophies);
				}
			}
		}

		void Handleevent_gremlinWasDestroied ()
		{
			EarnAchievement (AchievementType.KeepThief);
		}

		void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
		{
		}

		void Handlevent_HiddenObject()
		{
			if (ProjectSettings.I.isTrophiesEnabled) {
				EarnAchievement (AchievementType.Scout);
			}

			// The counter grows even with trophies disabled; thresholds are re-checked on every
			// pick, e.g. the 10th pick calls EarnAchievement for Spy and Agent107, and the
			// already-earned Spy adds nothing.
			Player.I.hiddenObjectsCounter++;

			if (ProjectSettings.I.isTrophiesEnabled) {
				if (Player.I.hiddenObjectsCounter >= 5) {
					EarnAchievement (AchievementType.Spy);
				}
				if (Player.I.hiddenObjectsCounter >= 10) {
					EarnAchievement (AchievementType.Agent107);
				}
				if (Player.I.hiddenObjectsCounter >= 20) {
					EarnAchievement (AchievementType.Pests);
				}
				if (Player.I.hiddenObjectsCounter >= 30) {
					EarnAchievement (AchievementType.Plumber);
				}
			}

			Player.I.Save ();
		}

		void Handlevent_MovableObst()
		{
		}

		void Handlevent_Fern()
		{
			
		}

		void Handlevent_MushroomHouse()
		{
		}

		void Handlevent_Semiramidas()
		{
		}

		void Handlevent_FlowerAltar()
		{
		}

		void Handleevent_afterObjectCreated(BaseObject obj)
		{
			// Only creation of objects that GameConsts counts as production buildings awards
			// Builder.
			if (GameConsts.IsProductionBuilding (obj.ObjectType)) {
				EarnAchievement (AchievementType.Builder);
			}
		}

		void Handleevent_beforeObjectDestroyed(BaseObject obj)
		{
			// Only destruction of objects that GameConsts counts as obstacles awards Cleaner.
			if (GameConsts.IsObstacle (obj.ObjectType)) {
				EarnAchievement (AchievementType.Cleaner);
			}
		}

		void Handleevent_taskChanged()
		{
			for (i = 0; i < TaskManager.I.taskType.Length; i++) {
				if (TaskManager.I.taskAmount [i] <= TaskManager.I.taskHaveAmount [i]){
				}
			}
		}

		void Handleevent_tasksCompleted()
		{
			counter = 0;
			// Counts level slots from index 10 up that hold 3 or more stars, skipping index
			// CurrentLevel-1, which is counted instead when currStarsAmount reaches MAX_STARS.
			// With 40 slots, Expert03 needs a count of 30.
			for (n = 10; n < Player.I.levelStars.Length; n++) {
				if (n != Player.I.CurrentLevel - 1 && Player.I.levelStars [n] >= 3) {
					counter++;
				}
			}
			if (Player.I.currStarsAmount >= Player.MAX_STARS) {
				counter++;
			}


			if (counter >= 5) {
				EarnAchievement (AchievementType.Expert01);
			}
			if (counter >= 15) {
				EarnAchievement (AchievementType.Expert02);
			}
			if (counter >= Player.I.levelStars.Length - 10) {
				EarnAchievement (AchievementType.Expert03);
			}
		}

		void Handleevent_boostUsed(BoostsManager.BoostType boostType)
		{
			// Only these three boost types map to achievements; any other boost is ignored.
			switch (boostType) {
			case BoostsManager.BoostType.FreezeTime:
				EarnAchievement (AchievementType.Overtime);
				break;
			case BoostsManager.BoostType.MovementSpeed:
				EarnAchievement (AchievementType.JetThrust);
				break;
			case BoostsManager.BoostType.WorkSpeed:
				EarnAchievement (AchievementType.RedSheep);
				break;
			default:
				break;
			}
		}
	}
}
