/*
 * A table that, on Restore, switches to a lit sprite, rebuilds its collider and marks itself
 * restored.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class HolidayTable : BaseBuilding
	{
		[HideInInspector]
		public bool isRestore = false;
		
		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			
			spriteObject.ForceCreateCollider ();
		}
		
		public void Restore()
		{
			// Range with int bounds excludes the max, so the sprite is holiday_table_1_on or
			// holiday_table_2_on.
			spriteObject.SetSprite (objectsAtlas, "holiday_table_" + UnityEngine.Random.Range (1, 3) + "_on");
			spriteObject.ForceCreateCollider ();
			isRestore = true;
		}
	}
}
