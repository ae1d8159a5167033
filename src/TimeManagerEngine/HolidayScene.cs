/*
 * A decoration that, on Restore, switches to its lit sprite, rebuilds its collider, marks itself
 * restored and turns on every light object.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class HolidayScene : BaseBuilding
	{
		[HideInInspector]
		public bool isRestore = false;
		
		[SerializeField]
		private GameObject[] lights;
		
		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			spriteObject.ForceCreateCollider ();
		}
		
		public void Restore()
		{
			spriteObject.SetSprite (objectsAtlas, "holiday_scene_on");
			spriteObject.ForceCreateCollider ();
			isRestore = true;
			
			foreach (GameObject lightGO in lights)
			{
				lightGO.SetActive(true);
			}
		}
	}
}
