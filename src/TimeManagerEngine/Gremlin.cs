/*
 * Runs a gremlin enemy that patrols an enemy path and snatches resource obstacles it touches.
 * GremlinCollider calls TakeResource, which pauses the walk for the pick-up animation. That
 * animation's event reaches PickUpResource through GremlinAnimationEvents, which hides the
 * resource on the gremlin and resumes the walk. A Wizard interrupts through PrepareForWizard and
 * WizardReached, which stop the patrol. RunToSpawnPoint pays a carried resource to the player only
 * when a wizard caught the gremlin; otherwise DeInit destroys it and reports to EnemyManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TimeManagerEngine
{
	public class Gremlin : BaseMoveableObject
	{
		private const string kRunAnimationName = "Run";
		private const string kIdleAnimationName = "Idle";
		private const string kPickUpAnimationName = "PickUp";
		private const string kReturnToSpawnAnimationName = "ReturnToSpawn";

		/// <summary>
		/// With 1, the gremlin walks to the path end, back to the start, and then leaves.
		/// </summary>
		private const int kPassCount = 1;
		
		public EnemyManager.EnemyInfo info;
		public GremlinCollider aCollider;
		public int curPathPointInd;
		private List<EnemyManager.EnemyPathPoint> pathPoints;

		private int pathDeltaInd = 1;
		private bool isRunning = false;

		public tk2dBaseSprite m_ResourceIcon;
		/// <summary>
		/// Once a pick-up completes, TakeResource and PickUpResource refuse any further resource.
		/// </summary>
		private bool isTakenResources = false;
		private int m_CurrentPassCount;

		private AudioSource m_GremlinAudio;

		/// <summary>
		/// Once set, StartRunToNextPoint and RunToNextPoint stop scheduling patrol legs.
		/// </summary>
		private bool isWaitingForWizard;
		/// <summary>
		/// True between TakeResource and the PickUpResource animation event.
		/// </summary>
		private bool m_IsResourcePickUp;
		private Obstacle m_CurrentResource;
		/// <summary>
		/// Cleared when a resource is paid out, so IsCanTakeResource stays false afterwards.
		/// </summary>
		private bool m_IsCanTakeResource = true;

		protected override void Start()
		{
			m_GremlinAudio = GetComponent<AudioSource>();
			HandleOnSoundsVolumeChanged();
			m_ResourceIcon.gameObject.SetActive(false);
			isTakenResources = false;
			base.Start();

			pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);

			curPathPointInd = 0;
			// Reading pathPoints[0] needs at least one path point.
			Vector3 newPos = pathPoints[0].point.PointPosition;
			newPos.z = BaseMoveableObject.WorkersLayer.z;
			SetPosition(newPos);
			StartRunToNextPoint();

			// Subscribed here and removed in OnDestroy, unlike the click and volume handlers tied
			// to OnEnable and OnDisable.
			AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;

			// Attaches the fake work point's visual point to the model at local z 80, so it moves
			// with the gremlin.
			fakeWorkPoint.visualPoint.parent = modelTransfrom;
			fakeWorkPoint.visualPoint.localPosition = new Vector3(0f, 0f, 80f);
		}
		
		private void OnEnable()
		{
			uiItem.OnClick += HandleOnClick;
			Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
		}

		private void OnDisable()
		{
			uiItem.OnClick -= HandleOnClick;
			Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;
		}

		private void OnDestroy()
		{
			AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;
			if (ActionsQueueManager.Inited)
			{
				// Withdraws any queued demolish action aimed at this gremlin.
				ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, this);				
			}
		}
		
		public void HandleOnSoundsVolumeChanged()
		{
			m_GremlinAudio.volume = Player.I.SoundVolume / 100f;
		}
		
		private void HandleOnClick()
		{
			GameLogicManager.I.SelectObject(this);
		}
		
		private void StartRunToNextPoint()
		{
			// Arrival callbacks land here too, so waiting for the wizard ends the patrol loop.
			if (isWaitingForWizard)
				return;
			if (coroutine_RunToNextPoint != null)
				StopCoroutine(coroutine_RunToNextPoint);

			coroutine_RunToNextPoint = RunToNextPoint();
			StartCoroutine(coroutine_RunToNextPoint);
		}

		private IEnumerator coroutine_RunToNextPoint;

		private IEnumerator RunToNextPoint()
		{
			// A single-point path keeps the Run animation in place and ends.
			if (pathPoints.Count == 1)
			{
				this.PlayAnimation(ActionType.Act_None, kRunAnimationName);
				isRunning = true;
				yield break;
			}
			if (pathPoints[curPathPointInd].delay != 0)
			{
				isRunning = true;
				PlayAnimation(ActionType.Act_None, kRunAnimationName);
				yield return new WaitForSeconds(pathPoints[curPathPointInd].delay);
			}

			while (isRunPaused)
				yield return new WaitForFixedUpdate();

			// A wizard may have claimed the gremlin during the delay or the pause.
			if (isWaitingForWizard)
				yield break;

			// Stepping works as in Chest: one-shot points are removed, a closed loop restarts at
			// index 1, and each turnaround at an end flips direction and counts a pass. Four open
			// points therefore run 0 to 3, back to 0, and then home.
			PathPoint oldPP = pathPoints[curPathPointInd].point;

			//if path is one shot type, delete passed point,
			//else goto next path
			if (pathPoints[curPathPointInd].isOneShot)
				pathPoints.RemoveAt(curPathPointInd);
			else
				curPathPointInd += pathDeltaInd;

			//check for repeat type and jump to the second element of the path
			if (curPathPointInd == pathPoints.Count && pathPoints[pathPoints.Count - 1].point == pathPoints[0].point)
				curPathPointInd = 1;

			if ((curPathPointInd == pathPoints.Count && pathDeltaInd == 1) ||
				(curPathPointInd == -1 && pathDeltaInd == -1))
			{
				pathDeltaInd *= -1;
				curPathPointInd += pathDeltaInd * 2;
				m_CurrentPassCount++;
				if (m_CurrentPassCount > kPassCount)
				{
					if( coroutine_RunToNextPoint != null )
						StopCoroutine(coroutine_RunToNextPoint);
					RunToSpawnPoint();
					yield break;
				}
			}

			PathPoint newPP = pathPoints[curPathPointInd].point;

			ObjectPathPoint = oldPP;
			curPath = GetPathToPoint(newPP);

			StartRunToObject(StartRunToNextPoint, curPath, null);
		}

		public void PrepareForWizard()
		{
			isWaitingForWizard = true;
			if (coroutine_RunToNextPoint != null)
				StopCoroutine(coroutine_RunToNextPoint);
			PlayAnimation(ActionType.Act_None, kIdleAnimationName);
			isRunPaused = true;
			// Mid pick-up, the resource is let go with its collider re-enabled, so it stays in the
			// world and DestroyResource skips it.
			if (IsHaveResource)
			{
				if (m_IsResourcePickUp)
				{
					m_CurrentResource.GetComponent<Collider>().enabled = true;
					m_CurrentResource = null;
				}
			}
		}

		public void WizardReached(Wizard wizard)
		{
			isWaitingForWizard = true;
			if (coroutine_RunToNextPoint != null)
				StopCoroutine(coroutine_RunToNextPoint);
			isRunPaused = true;
			PlayAnimation(ActionType.Act_None, kIdleAnimationName);
			// Disabling both colliders stops further pick-ups and clicks on a captured gremlin.
			wizard.OnGremlinReached(this);
			aCollider.enabled = false;
			uiItem.GetComponent<Collider>().enabled = false;
			LookAt(wizard.transform.position);
		}

		public void RunToSpawnPoint()
		{
			// Only a gremlin caught by the wizard pays out its resource; otherwise DeInit destroys
			// it unpaid.
			if (isWaitingForWizard)
			{
				DropResource();
			}
			aCollider.gameObject.SetActive(false);
			uiItem.gameObject.SetActive(false);
			curPath = GetPathToPoint(info.path.points[0].point);
			// Removal is scheduled 1 s later while the ReturnToSpawn animation plays.
			DeInit(true, 1f);
			animator.Play(kReturnToSpawnAnimationName);
		}

		private void HandleGameTimeScaleChanged(float val)
		{
			if (animator == null)
			{
				return;
			}
			// Pauses and resumes the animator state as Chest does, with Idle as the paused pose.
			if (Mathf.Approximately(val, 0f))
			{
				prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
				prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				animator.Play(kIdleAnimationName);
			}
			else
			{
				if (prevAnimNameHash != -1)
				{
					animator.Play(prevAnimNameHash, 0, prevAnimTime); 
					prevAnimNameHash = -1;
					prevAnimTime = 0f;
				}
			}
		}


		public override bool DeInit(bool destroy, float destroyDelay)
		{
			// Destroys a resource still held, then reports the removal along with whether the
			// wizard caught the gremlin.
			DestroyResource();
			var ret = base.DeInit(destroy, destroyDelay);
			EnemyManager.I.HandleEnemyDestroyed(this, isWaitingForWizard);
			return ret;
		}

		public bool IsHaveResource
		{
			get { return m_CurrentResource != null; }
		}

		public bool IsCanTakeResource
		{
			get { return !IsHaveResource && m_IsCanTakeResource; }
		}

		protected float prevAnimTime;
		protected int prevAnimNameHash = -1;
		#region immitate targets methods

		protected override void PlayAnimation(ActionType action, string animName = null)
		{
			base.PlayAnimation(action, animName);
		}

		#endregion

		public void TakeResource(Obstacle _resource)
		{
			// Refuses while holding a resource, after a payout, or after a completed pick-up.
			if (!IsCanTakeResource || isTakenResources)
				return;
			
			isRunPaused = true;
			PlayAnimation(ActionType.Act_None, kPickUpAnimationName);
			HandleOnSoundsVolumeChanged();
			m_GremlinAudio.Play();
			m_CurrentResource = _resource;
			// Disabling its collider keeps the resource from being taken again during the pick-up.
			m_CurrentResource.GetComponent<Collider>().enabled = false;
			m_IsResourcePickUp = true;
		}
		
		public void PickUpResource()
		{
			if(m_CurrentResource == null || isTakenResources)
				return;
			
			m_CurrentResource.gameObject.SetActive(false);
			m_CurrentResource.gameObject.transform.parent = gameObject.transform;
			m_CurrentResource.gameObject.transform.localPosition = Vector3.zero;
			m_ResourceIcon.gameObject.SetActive(true);
			m_ResourceIcon.SetSprite(m_CurrentResource.spriteObject.CurrentSprite.name);
			isTakenResources = true;
			isRunPaused = false;
			m_IsResourcePickUp = false;
		}
		
		private void DropResource()
		{
			if(m_IsResourcePickUp)
			{
				return;
			}
			if(!IsHaveResource)
				return;

			ResourcesAmount res = new ResourcesAmount();
			// Choice of reward: a resource made by an altar uses the altar reward for its type,
			// one with another creator uses that creator's product reward, and the rest use the
			// take reward.
			if (m_CurrentResource.creator == ObjectType.Obj_Altar)
				res.AddResources(ObjectsDataManager.I.GetAltarReward(m_CurrentResource.ObjectType));
			else if (m_CurrentResource.creator != ObjectType.Obj_None)
				res.AddResources(ObjectsDataManager.I.GetReward(m_CurrentResource.creator, ActionType.Act_Res_Product));
			else
				res.AddResources(GameLogicManager.I.GetReward(ActionType.Act_Res_Take, m_CurrentResource));
			
			m_IsCanTakeResource = false;
			m_ResourceIcon.gameObject.SetActive(false);
			Player.I.AddResources(res, transform.position);
			
			DestroyResource();
		}

		private void DestroyResource()
		{
			if(!IsHaveResource)
				return;
			
			m_CurrentResource.DeInit(true);
			m_CurrentResource = null;
		}
    }
}
