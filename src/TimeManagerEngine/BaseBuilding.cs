/*
 * Sets a building's level cap and current level from its object type during Init. Halls and farms
 * cap at 1; houses, production buildings and several special houses cap at 3; every other type
 * stays at 0.
 */
using UnityEngine;
using TimeManagerEngine;
using System;

namespace TimeManagerEngine
{
	public class BaseBuilding : BaseMapObject
	{
		[Header("BaseBuilding Fields")]
		[HideInInspector]
		public int level;
		[HideInInspector]
		public int maxLevel;

        public override void Init(ObjectType objType) {
			base.Init(objType);

			maxLevel = 0;

			if (IsHall || IsFarm) {
				maxLevel = 1;
			} else if (IsHouse || IsProductionBuilding || IsFiremanHouse || IsWizardHouse || IsHumoristHouse || IsDevocote) {
				maxLevel = 3;
			}

			// Level comes from the type name, checked in the order "01", "02", "03". Farms and
			// halls are always level 1, and a name matching none of these keeps the previous
			// level.
			if (objType.ToString().Contains("01") || IsFarm || IsHall) {
				level = 1;
			} else if (objType.ToString().Contains("02")) {
				level = 2;
			} else if (objType.ToString().Contains("03")) {
				level = 3;
			}


			// Devocotes above level 1 bump the TaskManager counter once per Init call.
			if (IsDevocote && level > 1)
				wqLocalSingletonBehaviour<TaskManager>.I.currentDevocote++;

		}
	}
}
