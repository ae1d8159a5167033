/*
 * A map obstacle whose setup depends on its type. A pit02 shows a water effect. A fern spawns an
 * animated fern child, rotated by its variant, that blocks the path until FernOpened. A waterlily
 * gets a sprite animator and can show a kraken child. IsOpened reads the fern animator's flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Obstacle : BaseMapObject 
	{
		private const string kIsOpenedBoolName = "IsOpened";

		public Renderer renderer_pathBlocker;
		public GameObject waterEffect;
		
		public bool IsOpened
		{
			get
			{
				// Obstacles other than ferns have no animator and so are never open.
				if (fernAnimator == null)
				{
					return false;
				}
				
				return fernAnimator.GetBool(kIsOpenedBoolName);
			}
		}
		
		[HideInInspector]
		public ObjectType creator;
		private Animator fernAnimator;

		public bool ReadyToDestroy { get; set; }

		public override void Init (ObjectType objType)
		{
			base.Init (objType);
			
			
			// Case-insensitive substring match on the object type's name.
			if (ObjectType.ToString().ToLower().Contains("pit02"))
			{
				waterEffect.gameObject.SetActive(true);
			}
			if (spriteObject != null) {
				spriteObject.ForceCreateCollider ();
			}

			if (IsFern)
			{
				renderer_pathBlocker.gameObject.SetActive(true);
				
				Transform fern = GameObject.Instantiate(ObjectsManager.I.prefab_fern).transform;
				fern.parent = transform;

				fern.localPosition = new Vector3(0, 0, 20);
				
				fern.name = "fern";
				// The fern child is what gets drawn; the obstacle's own renderer is hidden.
				GetComponent<Renderer>().enabled = false;
				
				// Variants 1, 2 and 3 turn the fern to 60, 0 and 120 degrees; other values keep
				// the prefab's rotation.
				if (additionalInfo_1 == 1)
				{
					fern.localEulerAngles = new Vector3(0, 0, 60);
				}
				else if (additionalInfo_1 == 2)
				{
					fern.localEulerAngles = new Vector3(0, 0, 0);
				}
				else if (additionalInfo_1 == 3)
				{
					fern.localEulerAngles = new Vector3(0, 0, 120);
				}
				
				fernAnimator = fern.gameObject.GetComponent<Animator>();
				
				var idle = fern.Find("IdleParticles");
				
				if (idle)
				{
					ParticleSystem particleSystem = idle.GetComponent<ParticleSystem>();
					
					if (particleSystem)
					{
						switch (additionalInfo_1)
						{
							case 1:
								// startRotation takes radians, so the degree values are converted:
								// variant 1 gives -30 degrees.
								particleSystem.startRotation = -30f * Mathf.Deg2Rad;
                                break;
							case 2:
								particleSystem.startRotation = 0f * Mathf.Deg2Rad;
                                break;
							case 3:
								particleSystem.startRotation = 15f * Mathf.Deg2Rad;
                                break;
						}
					}
				}
			}
			
			if (IsWaterlily)
			{
				var anim = base.gameObject.AddComponent<tk2dSpriteAnimator>();
				anim.Library	 = AnimationsLibsManager.I.GetSpriteAnimationForObj(this);
				anim.playAutomatically = false;
				
				// additionalInfo_1 of 1 hides the lily's own mesh and shows a kraken child in its
				// place.
				bool showKraken = additionalInfo_1 == 1;
				
				this.GetComponent<MeshRenderer>().enabled = !showKraken;
				
				if (showKraken)
				{
					Transform kraken = GameObject.Instantiate(ObjectsManager.I.prefab_kraken).transform;
					kraken.parent = transform;
					kraken.name = "kraken";
                    kraken.localPosition = new Vector3(-8.5f, 12.8f, 25.3f);
					kraken.localEulerAngles = new Vector3(315, 0, 0);
				}
			}
		}
		
		/// <summary>
		/// Needs a fern obstacle, since it uses fernAnimator. It removes the obstacle from its path
		/// point's objects so the point is no longer blocked.
		/// </summary>
		public void FernOpened()
		{
			AudioManager.I.PlaySound(AudioClipId.sound_fern_opened);
			
			fernAnimator.SetBool(kIsOpenedBoolName, true);
            GetComponent<MeshCollider>().enabled = false;

			if (objectPathPoint != null)
			{
				objectPathPoint.PointObjects.Remove(this);
			}
			
			renderer_pathBlocker.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// After 30 seconds of game time, undoes FernOpened's flag, collider and path-point
		/// changes, but leaves the path blocker hidden.
		/// </summary>
		private System.Collections.IEnumerator FernIdle()
		{
			float maxTime = 30;
			float currentTime = 0;
			
			while (currentTime < maxTime)
			{
				currentTime += AppTimer.I.gameDTime;
				yield return null;
			}
			
			fernAnimator.SetBool(kIsOpenedBoolName, false);
			
			GetComponent<MeshCollider>().enabled = true;
			
			if (objectPathPoint != null)
			{
				objectPathPoint.PointObjects.Add(this);
			}
		}
	}
}
