/*
 * A garden spot with three looks: bed, sprout and tree. SetState picks the sprite, building the
 * tree's name from treeNum (2 gives garden_tress_2), shows the bed child except in the bed state,
 * and rebuilds the collider.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class GardenTree : BaseMapObject
	{
		public enum State { bed, sprout, tree }

		public State state = State.bed;
		public int treeNum = 0;

		public GameObject bed;
	
		public override void Init (ObjectType objType)
		{
			base.Init (objType);
			SetState (State.bed);
	    }
	
		public void SetState(State newState)
		{
			state = newState;
			bed.gameObject.SetActive (state != State.bed);

			if (state == State.bed) spriteObject.SetSprite (objectsAtlas, "garden_bed_1");
			else if (state == State.sprout) spriteObject.SetSprite (objectsAtlas, "garden_sprout");
			else if (state == State.tree) spriteObject.SetSprite (objectsAtlas, "garden_tress_" + treeNum);
			spriteObject.ForceCreateCollider ();
		}
    }
}
