/*
 * Runs a fireman unit that fetches water before it waters garden trees and dry farms, and picks
 * its animations and tool props for each action. Without water, RunToWorkObject sends it to the
 * reachable water column with the shortest queue. WaterColumnReached, WaterColumn_waitQueue and
 * WaterColumn_GetWater then wait for its turn, fill the bucket and call StartRunToWorkObject
 * again. Animation events arrive through FiremanAnimationEvents, and OnWorkComplete clears the
 * water and marks the fireman free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TimeManagerEngine;
using Object = UnityEngine.Object;

namespace TimeManagerEngine
{
	public class Fireman : Unit
	{
		[Header("Fireman Fields")]
		public GameObject bucket;
		public GameObject bucket_idle;
		public GameObject wrench;
		public GameObject toolbox;

		public bool haveWater = false;
		public WaterColumn targetWaterColumn;
		public WorkPoint waterColumnWorkPoint;

		protected override void Start()
		{
			base.Start();
			ObjectsManager.I.firemans.Add(this);

			bucket.gameObject.SetActive(false);
			wrench.gameObject.SetActive(false);
			bucket_idle.gameObject.SetActive(false);

			animationRelatedObjects.Add(bucket);
			animationRelatedObjects.Add(bucket_idle);
			animationRelatedObjects.Add(wrench);

		}

		protected override void RunToWorkObject(Action callback)
		{
			isFree = false;

			bool isGardenTree = target.IsGardenTree;
			bool isDryFarm = false;

			if (target as Farm != null)
			{
				// A dry farm is treated like a garden tree and also limits the choice to
				// Obj_WaterColumn columns.
				if ((target as Farm).farmState == FarmState.Dry)
				{
					isDryFarm = true;
					isGardenTree = true;
				}
			}

			waterColumnWorkPoint = null;

			if (isGardenTree && !haveWater)
			{
				// SortBy compares queue lengths, and the next filter keeps only columns whose
				// queue is as long as the first one's; on an empty list the lambda never runs, so
				// availableColumns[0] is not read.
				var availableColumns = ObjectsManager.I.waterColumnsList.Where(a => !a.isDestroyed && ((!isDryFarm) || (a.ObjectType == ObjectType.Obj_WaterColumn))).SortBy((a, b) => a.queue.Count < b.queue.Count).ToList();
				//ищем минимум очередь
				availableColumns = availableColumns.Where((a) => a.queue.Count == availableColumns[0].queue.Count).ToList();

				PathInfo bestResult = null;
				targetWaterColumn = null;
				// From those, takes the column with the shortest path, skipping unreachable ones
				// marked PNT_NO_WAY; if none is reachable, no run is started.
				foreach (var col in availableColumns)
				{
					var path_info = PathGraph.I.CalculatePath(this.ObjectPathPoint, col.ObjectPathPoint);
					if (path_info.length != PathPointToFind.PNT_NO_WAY)
					{
						if (bestResult == null || path_info.length < bestResult.length)
						{
							targetWaterColumn = col;
							bestResult = path_info;
						}
					}
				}
				if (targetWaterColumn != null)
				{
					// Claims a queue point and joins the queue; the queue order decides when
					// WaterColumn_waitQueue lets this fireman draw water.
					waterColumnWorkPoint = targetWaterColumn.GetFreeQueuePoint();
					waterColumnWorkPoint.CurrentWorker = this;

					targetWaterColumn.queue.Add(this);

					curPath = GetPathToPoint(targetWaterColumn.ObjectPathPoint);
					AddWorkPointToPath(curPath, waterColumnWorkPoint);
					StartRunToObject(WaterColumnReached, curPath, targetWaterColumn);
				}
			}
			else
			{
				curPath = GetPathToObject(this.target);
				base.RunToWorkObject(callback);
			}
		}
		 
		protected void WaterColumnReached()
		{
			StartCoroutine(WaterColumn_waitQueue(WaterColumn_StartGetWater));
		}
		protected override void RunToHouse()
		{
			PathInfo path = GetPathToObject(objectHouse);
			StartRunToObject(OnReturnedToHouse, path, objectHouse);
		}

		protected IEnumerator WaterColumn_waitQueue(Action callback)
		{
			PlayAnimation(ActionType.Act_None, "idle");
			// Polls every 0.1 s until this fireman is first in the queue, then waits one more 0.1
			// s.
			while (targetWaterColumn.queue[0] != this)
			{
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.1f);

			if (callback != null)
				callback();
		}

		protected void WaterColumn_StartGetWater()
		{
			StartCoroutine(WaterColumn_GetWater());
		}

		protected IEnumerator WaterColumn_GetWater()
		{
			// Trades the queue point for the column's water point.
			waterColumnWorkPoint.CurrentWorker = null;
			waterColumnWorkPoint = targetWaterColumn.waterPoint;
			waterColumnWorkPoint.CurrentWorker = this;

			PathInfo tmpPath = new PathInfo();

			// Builds a two-point path outside the path graph, from the current position to the
			// water point's visual position, both at the depth of the current path point.
			var tmpPP = new PathPoint();
			tmpPP.PointID = -1;
			var tmpPosition = transform.position;
			tmpPosition.z = ObjectPathPoint.PointPosition.z;
			tmpPP.PointPosition = tmpPosition;
			tmpPath.Add(tmpPP);

			var tmpPP2 = new PathPoint();
			tmpPP2.PointID = -2;
			var tmpPosition2 = waterColumnWorkPoint.visualPoint.position;
			tmpPosition2.z = ObjectPathPoint.PointPosition.z;
			tmpPP2.PointPosition = tmpPosition2;
			tmpPath.Add(tmpPP2);

			yield return StartCoroutine(RunToObject(null, tmpPath, targetWaterColumn));

			PlayAnimation(ActionType.Act_None, "GazIn");
			toolbox.gameObject.SetActive(false);
			AudioManager.I.PlaySound(AudioClipId.sound_well);
			// Filling takes 2 s divided by the work speed boost, so a coefficient of 2 gives 1 s;
			// after that it also waits out any game pause.
			yield return new WaitForSeconds(2f / BoostsManager.I.WorkSpeedCoeff);
			while (AppTimer.I.gameTimeScale == 0)
				yield return 0;

			waterColumnWorkPoint.CurrentWorker = null;
			// Leaving the queue lets the next fireman become queue[0]; with haveWater set,
			// RunToWorkObject no longer sends this one to a column.
			targetWaterColumn.queue.Remove(this);
			haveWater = true;

			StartRunToWorkObject(target);
		}

		protected override IEnumerator AnimateWork(float duration, Action callback)
		{

			// These target kinds use the base animation unchanged; a null target completes the
			// work at once and returns no coroutine.
			if(target != null && (target.IsFern || target.IsDevocote || target.IsGrandmaHouse || target.IsFinalBuilding || target.IsMushroom || target.IsFlowerMulti || target.IsFinalStatue))
			{
				return base.AnimateWork(duration, callback);
			}
			if (target == null)
			{
				OnWorkComplete();
				return null;
			}

			objectToWorkHaveAnimation = true;

			return base.AnimateWork(duration, callback);
		}

		public IEnumerator EmptyAnimateWork(float duration, Action callback)
		{
            yield break;
		}

		public void WaterHitFinished()
		{
			needToStopWork = true;
		}

		protected override void OnWorkComplete()
		{
			// Clears the water, frees the fireman, flags a return home and shows the toolbox that
			// was hidden at the well, all before the base completion runs.
			needToReturnHomeAfterWork = true;
			haveWater = false;
			isFree = true;
			toolbox.gameObject.SetActive(true);
			base.OnWorkComplete();
		}

		public void HonkOnEnemyDone()
		{
			if (target.IsWaterlily)
			{
				return;
			}
			else
			{
				return;
			}
		}

		public void HonkFinished()
		{
			// The end of a honk is ignored for these targets. Waterlily, fern and sheep targets
			// finish the work, and a fern is also opened. For any other target the fireman runs to
			// the work object again while busy, and goes home otherwise.
			if(target.IsDevocote || target.IsGrandmaHouse || target.IsMushroom || target.IsFinalBuilding || target.IsFinalStatue)
			{
				return;
			}

			if(target.IsWaterlily || target.IsFern || GameConsts.IsSheep(target.ObjectType))
			{
				if(target.IsFern)
				{
					(target as Obstacle).FernOpened();
				}
				OnWorkComplete();
				return;
			}

            if (!isFree)
            {
                RunToWorkObject(OnWorkObjectReached);
            }
            else
            {
             RunToHouse();
            }
		}

		protected override void CallSoundAccordingToAnimation(string animName)
		{
			if (animName.Equals("hit"))
			{
				AudioManager.I.PlaySound(AudioClipId.sound_fireman_water);
			}
			else if (animName.Equals("honk"))
			{
				AudioManager.I.PlaySound(AudioClipId.sound_fireman_horn);
			}
		}

		protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
		{
			string retName = null;
			// The checks run in order and a later match overwrites an earlier name; the base name
			// is used only when none matched.
			if(action == ActionType.Act_Obj_Work)
			{
				if (target.IsFlowerMulti 
				    || target.IsGrandmaHouse 
				    || target.IsFinalBuilding 
				    || target.IsMushroom 
				    || target.IsFinalStatue 
				    || target.IsBigPortal 
				    || target.IsSwan 
				    || target.IsSnow 
				    || target.IsShop 
				    || target.ObjectType == ObjectType.Obj_Well)
				{
					retName = "Work";
				}
			}
			if (action == ActionType.Act_Obj_Build)
			{
				if (target.ObjectType == ObjectType.Obj_flower_multi ||
				    target.ObjectType == ObjectType.Obj_flower_bed ||
				    target.ObjectType == ObjectType.Obj_flower_dry_bed)
				{
					retName = "Work";
				}
			}
			if(action == ActionType.Act_Obj_Upgrade && haveWater)
			{
				bucket.SetActive(true);

				retName = "Work";
			}
			if(action == ActionType.Act_Obst_Remove)
			{
				if(target.IsWaterlily || target.IsFern)
				{
					retName = "Work";
					GameLogicManager.I.Remove_Fern();
				}
			}

			// Every obstacle removal ends as Work with wrench and toolbox shown, on top of the
			// block above, which also calls Remove_Fern for waterlilies and ferns.
			if(action == ActionType.Act_Obst_Remove)
			{
				wrench.gameObject.SetActive(true);
				toolbox.gameObject.SetActive(true);
				retName = "Work";
			}

			if (string.IsNullOrEmpty(retName))
			{
				retName = base.GetAnimationNameAndEnableObjects(action, animName);
			}
			
			// With water, a run shows the bucket, idle becomes GazOut holding the idle bucket, and
			// honk swaps the bucket for the wrench.
			if (retName == "Run" && haveWater)
			{
				bucket.SetActive(true);
				retName = "Run";
			}

			if (retName == "idle" && haveWater)
			{
				bucket.SetActive(false);
				bucket_idle.SetActive(true);
				retName = "GazOut";
			}
			if(retName == "honk")
			{
				wrench.SetActive(true);
				bucket.SetActive(false);
				if (haveWater)
				{
					bucket_idle.SetActive(true);
				}
			}
			// An idle fireman whose target is Obj_devocote02 plays Work instead.
			if(action == ActionType.Act_None && retName == "idle" && target.ObjectType == ObjectType.Obj_devocote02)
			{
				retName = "Work";
			}

			return retName;
		}
	}
}
