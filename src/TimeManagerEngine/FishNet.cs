/*
 * A restorable object shown broken until Restore. Flower beds, dry flower beds and fish nets each
 * get their own pair of sprites, drawn from ceCollection at the extra level and from objectsAtlas
 * otherwise. Restore also reports the matching task events.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class FishNet : BaseBuilding
	{
		[HideInInspector]
		public bool isRestore = false;
		
		[SerializeField]
		private tk2dSpriteCollectionData ceCollection;
		
		private ObjectType objType;
		
		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			
			// Kept so Restore can pick the restored sprite for the same kind of object.
			this.objType = objType;
			string spriteName = "Fishnet_broken";
			if (GameConsts.IsFlowerBed(objType)) spriteName = "flower_bed";
			else if (GameConsts.IsFlowerDryBed(objType)) spriteName = "flower_dry_bed";
			
			if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX) SetupForCollectionEdition(spriteName);
			else spriteObject.SetSprite(objectsAtlas, spriteName);
			
			spriteObject.ForceCreateCollider ();
		}
		
		public void Restore()
		{
			string spriteName = "Fishnet";
			// Flower bed becomes flower_1, dry flower bed becomes garden_tress_2, and anything
			// else becomes Fishnet.
			if (GameConsts.IsFlowerBed(objType)) spriteName = "flower_1";
			if (GameConsts.IsFlowerDryBed(objType)) spriteName = "garden_tress_2";
			
			if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX) SetupForCollectionEdition(spriteName);
			else spriteObject.SetSprite(objectsAtlas, spriteName);
			
			spriteObject.ForceCreateCollider ();
			isRestore = true;
			
			// At the extra level each restore also counts as an altar grade, on top of the flower
			// event.
			if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX) TaskManager.Instance.OnFlowerAltarGrade();
			if (GameConsts.IsFlowerBed(objType)) TaskManager.Instance.OnFlowerRestore();
			else if (GameConsts.IsFlowerDryBed(objType)) TaskManager.Instance.OnFlowerDryRestore();
		}
		
		/// <summary>
		/// Switches the sprite's collection before setting it by name. An existing MeshCollider is
		/// replaced with a new component; none is added if there was none.
		/// </summary>
		private void SetupForCollectionEdition(string spriteName)
		{
			spriteObject.Collection = ceCollection;
			spriteObject.SetSprite(spriteName);
			
			MeshCollider baseCollider = GetComponent<MeshCollider>();
			if (baseCollider != null)
			{
				Destroy(baseCollider);
				gameObject.AddComponent<MeshCollider>();
			}
		}
	}
}
