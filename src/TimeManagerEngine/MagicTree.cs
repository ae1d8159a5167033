/*
 * A building that, on Restore, marks itself restored and plays its assigned animation.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class MagicTree : BaseBuilding
	{
		[HideInInspector]
		public bool isRestore = false;
		
		public Animation m_Animator;
		
		public override void Init (ObjectType objType)
		{
			base.Init (objType);
		}
		
		public void Restore()
		{
			isRestore = true;
			m_Animator.Play();
		}
	}
}
