/*
 * A house whose level is the number of units it holds. Init adds that many units of its kind to
 * the player's resources and DeInit removes the same amount. InitWorkers creates the units,
 * optionally taking over another house's. SendWorker dispatches a free unit and
 * HandleWorkerReturnedHome takes it back, both refreshing the at-home icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class House : BaseBuilding
	{
		[Header("House Fields")]
		public List<Unit> workers = new List<Unit>();
		public BuildingAnimation anim_workerAtHome = null;
		public ResourceType workerType;
		
		public bool haveFreeWorkers{
			get { return freeWorkersCount > 0; }
		}

		/// <summary>
		/// Counted against level, not list length; level 3 with one busy unit gives 2.
		/// </summary>
		public int freeWorkersCount{
			get { return level - workers.Count (a => !a.IsFree); }
		}

		public int workersCount {
			get { return level; }
		}

		public int workersAtHomeCount {
			get { return workers.Count (a => a.isAtHome); }
		}
		
		public tk2dBaseSprite[] iconUnit;

		public override void Init (ObjectType objType)
		{
			base.Init (objType);
            
			if (anim_workerAtHome != null)
				anim_workerAtHome.Play ();

			ResourcesAmount addResources = new ResourcesAmount();

			// The first matching kind sets the resource and workerType; if none matches, nothing
			// is added and workerType keeps its old value.
			if (IsHouse)
			{
				addResources.worker = level;
				
				workerType = ResourceType.Res_Worker;
			}
			else if (IsFiremanHouse)
			{
				addResources.fireman = level;
				
				workerType = ResourceType.Res_Fireman;
			}
			else if (IsWizardHouse)
			{
				addResources.wizard = level;
				
				workerType = ResourceType.Res_Wizard;
			}
            else if (IsHumoristHouse)
            {
                addResources.humorist = level;

                workerType = ResourceType.Res_Humorist;
            }

            Player.I.AddResources (addResources);
		}
		
		public void InitWorkers(House fromHouse = null)
		{
			// Starts the prefab rotation after the adopted units: two adopted start at index 2
			// (prefab_worker_guy), then wrap to 0.
			int startIndex = 0;
			this.workers = new List<Unit>();
			
			if (fromHouse != null)
			{
				startIndex = fromHouse.workers.Count;
				this.workers.AddRange(fromHouse.workers); //Workers from copied unit
			}
			
			// Adopted units are handed to this house and given its unit type.
			for (int i = 0; i < workers.Count; i++)
			{	
				workers[i].objectHouse = this;
                workers[i].unitType = workerType; 
            }
			
			List<GameObject> prefabs = new List<GameObject>
			{
				ObjectsManager.I.prefab_worker,
				ObjectsManager.I.prefab_worker_girl,
				ObjectsManager.I.prefab_worker_guy
			};
			
			// Creates units until the list reaches level; none are created if the adopted count is
			// already at least level.
			for (int i = workers.Count; i < level; i++)
			{
				if (startIndex >= prefabs.Count) startIndex = 0;
				
                var prefab = prefabs[startIndex];
				
				startIndex++;
				
				// Special houses use their own prefab, though startIndex still advances.
				if (IsWizardHouse)
				{
					prefab = ObjectsManager.I.prefab_granny;
				}
				else if (IsFiremanHouse)
				{
					prefab = ObjectsManager.I.prefab_mechanic;
				}
				else if (IsHumoristHouse)
				{
					prefab = ObjectsManager.I.prefab_aristocrat;
				}

				var go = (GameObject)GameObject.Instantiate(prefab);
				
				go.transform.position = ObjectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer;
				
				Unit unit = go.GetComponent<Unit>();
				
				unit.objectHouse = this;
                unit.unitType = workerType;

                workers.Add(unit);
				
				// Humorist houses keep only their first unit visible; every other kind starts all
				// units hidden.
				if (IsHumoristHouse)
				{
					// id is the unit's index in workers, and UpdateUnitIcons uses it to index
					// iconUnit; plain houses keep the prefab's id.
					go.GetComponent<BaseMoveableObject>().id = workers.Count-1;
					if (workers.Count < 2){
						go.SetActive(true);
					} else {
						go.SetActive(false);	
					}
				}
				else
				{
					go.SetActive(false);
				}
				
				if (IsWizardHouse || IsFiremanHouse)
				{
					go.GetComponent<BaseMoveableObject>().id = workers.Count-1;
				}

				unit.isAtHome = true;

				unit.ObjectPathPoint = ObjectPathPoint;
				
				// humorist house hack =(
				if (IsHumoristHouse)
				{
					go.transform.position = new Vector3(go.transform.position.x + 30f, go.transform.position.y - 10f, go.transform.position.z);
				}
			}
		}

		/// <summary>
		/// Mirrors Init so the player's unit totals drop by exactly what this house added.
		/// </summary>
		public override bool DeInit (bool destroy = false, float destroyDelay = 0)
    	{
			ResourcesAmount resAmo = new ResourcesAmount ();

			if (IsHouse)
			{
				resAmo.worker = level;
			}
			else if (IsFiremanHouse)
			{
				resAmo.fireman = level;
			}
			else if (IsWizardHouse)
			{
				resAmo.wizard = level;
			}
			else if (IsHumoristHouse)
            {
                resAmo.humorist = level;
            }

            Player.I.DecreaseResources (resAmo);

			return base.DeInit (destroy, destroyDelay);
		}

		public Unit SendWorker (BaseObject objToWork, ActionType action)
        {
			// Precondition: haveFreeWorkers is true; otherwise freeUnit is null.
			Unit freeUnit = workers.FirstOrDefault(a => a.IsFree);

			// A hidden or unplaced unit starts from the house's own path point.
			if (freeUnit.ObjectPathPoint == null || !freeUnit.gameObject.activeSelf) freeUnit.ObjectPathPoint = ObjectPathPoint;
			freeUnit.gameObject.SetActive (true);
			freeUnit.currentAction = action;
			freeUnit.StartRunToWorkObject (objToWork);
			freeUnit.isAtHome = false;

			// The at-home animation stops when the last free unit leaves.
			if (anim_workerAtHome != null && freeWorkersCount == 0) {
				anim_workerAtHome.Stop ();
			}

			UpdateUnitIcons ();
			return freeUnit;
        }
		
		public void HandleWorkerReturnedHome (Unit worker)
		{
			if (anim_workerAtHome != null) anim_workerAtHome.Play ();
			
			if (IsHumoristHouse)
			{
				// Counted before this unit is marked home: with 3 units and 1 home it stays
				// visible, with 2 home it is hidden, and a single-unit house always shows it.
				if (workersAtHomeCount < workersCount - 1 || workersCount == 1)
				{
					worker.gameObject.SetActive (true);
				}
				else
				{
					worker.gameObject.SetActive (false);
				}
			}
			
			worker.isAtHome = true;
			UpdateUnitIcons ();
		}

		/// <summary>
		/// Hides every icon, then shows the one at each unit's id if that unit is home.
		/// </summary>
		void UpdateUnitIcons()
		{

			for (int i = 0; i < iconUnit.Length; i++)
				iconUnit [i].GetComponent<Renderer> ().enabled = false;
			
			workers.ForEach(w => {
				iconUnit[w.id].GetComponent<Renderer>().enabled = w.isAtHome; 
			});
		}
    }
}
