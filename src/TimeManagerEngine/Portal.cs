/*
 * Paired teleport portals. The build step is stored in additionalInfo_1: 0 broken, 1 rebuilt, 2 or
 * more activated. Portals with equal additionalInfo_2 find each other through a shared static
 * list. NextStep advances both portals together, and entering an active portal moves an object to
 * this portal's work point with effects on both sides.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TimeManagerEngine
{
	public class Portal : BaseBuilding 
	{
		public bool Rebuilded => CurrentStep > 0;
		public bool Activated => CurrentStep > 1;

		[SerializeField]
		private GameObject disabled;
		
		private Portal otherPortal;

		private int CurrentStep
		{
			get { return additionalInfo_1; }
			set { additionalInfo_1 = value; }
		}

		/// <summary>
		/// Shared by all portals; holds each portal that has called FindOtherPortal, paired or not,
		/// until it is destroyed.
		/// </summary>
		private static List<Portal> portalsHaventOtherPortal;

		private void OnDestroy()
		{
			if (portalsHaventOtherPortal != null)
			{
				portalsHaventOtherPortal.Remove(this);
			}
		}

		public override void Init(ObjectType objType)
		{
			base.Init(objType);
			
			// A name containing "Destroyed", or any nonzero stored step, starts at 0; otherwise
			// the portal starts at 1. A stored 2 therefore becomes 0.
			CurrentStep = (gameObject.name.Contains("Destroyed") || (additionalInfo_1 != 0))? 0 : 1;
			spriteObject.ForceCreateCollider ();

			if (otherPortal == null)
			{
				FindOtherPortal();
			}
		}

		void FindOtherPortal()
		{
			if (portalsHaventOtherPortal == null)
			{
				portalsHaventOtherPortal = new List<Portal>();
			}

			if (!portalsHaventOtherPortal.Contains(this))
			{
				portalsHaventOtherPortal.Add(this);
			}

			// Links the first other portal with the same additionalInfo_2 in both directions; if
			// none exists yet, the partner's own Init links back later.
			otherPortal = portalsHaventOtherPortal.FirstOrDefault(x => x != null && x.additionalInfo_2.Equals(additionalInfo_2) && x != this);

			if (otherPortal != null)
			{
				otherPortal.otherPortal = this;
			}
		}
		
		public void NextStep()
		{
			if (Activated) return;
			NextStep(true);
		}

		public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
		{
			if (!Activated)
			{
				return;	
			}
			
			if (otherPortal == null)
			{
				FindOtherPortal();	
			}

			// Moves the object to this portal's visual point and keeps its z.
			obj.transform.position = new Vector3(fakeWorkPoint.visualPoint.position.x, fakeWorkPoint.visualPoint.position.y, obj.transform.position.z);

			CreateUnitTeleportedEffect ();
			otherPortal.CreateUnitTeleportedEffect ();
        
            AudioManager.I.PlaySound(AudioClipId.sound_portal);
        }
		
		void CreateUnitTeleportedEffect()
		{
			effectPos = transform.position;
			effectPos.z -= 20;
			effect = EffectManager.I.CreateEffect (EffectType.kEffect_FarmGrow, effectPos, null, true);
		}

		/// <summary>
		/// The initiating portal increments its step, copies it to the partner, and raises the task
		/// event. The partner then runs with false, which only refreshes its sprite. Sprites go
		/// portal_broken to portal_disabled at step 1, and to portal at step 2.
		/// </summary>
		private void NextStep(bool activateOtherPortal)
		{
			if (activateOtherPortal)
			{
				CurrentStep++;
				otherPortal.CurrentStep = CurrentStep;
			}

			if (Activated)
			{
				spriteObject.SetSprite (objectsAtlas, spriteObject.CurrentSprite.name.Replace ("_disabled", ""));
				spriteObject.ForceCreateCollider ();

				if (activateOtherPortal)
				{
					TaskManager.I.OnPortalActivated();
				}
			}

			if (Rebuilded)
			{
				spriteObject.SetSprite (objectsAtlas, spriteObject.CurrentSprite.name.Replace ("_broken", "_disabled"));
			}

			if (activateOtherPortal)
			{
				otherPortal.NextStep(false);
			}
		}
	}
}
