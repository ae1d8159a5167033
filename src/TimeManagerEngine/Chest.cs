/*
 * Runs a clickable chest enemy that walks an enemy path, loops its own sound and is removed after
 * enough clicks. Start places it on the first path point and starts RunToNextPoint, and each
 * arrival restarts that coroutine through StartRunToNextPoint until the pass limit sends the chest
 * to its spawn point and DeInit. The last click fires the Dead trigger, whose animation event
 * reaches OnDead through ChestAnimationEvents to grant random resources. Sound follows the player
 * volume setting, and the animator pauses and resumes with the game time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Chest : BaseMoveableObject
	{
		#region ChestFields

		/// <summary>
		/// Number of clicks that kills the chest: with 3, the third click fires the Dead trigger.
		/// </summary>
		[Header("Chest Fields")]
		[SerializeField]
		private uint m_DeadClickCount = 3;

		#endregion
		
		private const string kDeadTriggerName = "Dead";
		private const string kBlinkBoolName = "Blink";
		/// <summary>
		/// A pass ends at each turnaround at a path end, so with 1 the chest walks to the end, back
		/// to the start, and then leaves.
		/// </summary>
		private const int kPassCount = 1;

		private int m_ClickCount;
		private Coroutine m_CurrentBlinkRoutine;

		public EnemyManager.EnemyInfo info;
		public int curPathPointInd;
		/// <summary>
		/// Working copy of info.path.points: one-shot points are removed from it, while
		/// RunToSpawnPoint still reads the untouched original.
		/// </summary>
		private List<EnemyManager.EnemyPathPoint> pathPoints;

		private int pathDeltaInd = 1;
		private int m_CurrentPassCount;

		private AudioSource m_ChestSource;

		protected override void Start()
		{
			m_ChestSource = GetComponent<AudioSource>();
			base.Start();
			pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);

			curPathPointInd = 0;
			if (pathPoints.Count > 0)
			{
				Vector3 newPos = pathPoints[0].point.PointPosition;
				newPos.z = BaseMoveableObject.WorkersLayer.z;
				SetPosition(newPos);
			}

			StartRunToNextPoint();
		}
		
		private void Update()
		{
			// Restarts the clip whenever it stops, refreshing the volume first, so the sound loops
			// while the chest updates.
			if (m_ChestSource.isPlaying)
			{
				return;
			}
			HandleOnSoundsVolumeChanged();
			
			m_ChestSource.Play();
		}

		private void OnEnable()
		{ 
		    uiItem.OnClick += HandleOnClick;
			Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
			AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
		}

		private void OnDisable()
		{
		    uiItem.OnClick -= HandleOnClick;
			Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;
			AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;
			if( EnemyManager.Inited )
				EnemyManager.I.HandleEnemyDestroyed(this);
		}
		
		public void HandleOnSoundsVolumeChanged()
		{
			// Divides the player setting by 100: a setting of 50 gives volume 0.5.
			m_ChestSource.volume = Player.I.SoundVolume / 100f;
		}
		
		public void HandleOnTimeScale(float scale)
		{
			if (scale == 0f)
			{
				m_ChestSource.Pause();
			}
			else
			{
				m_ChestSource.UnPause();
			}
		}

		private IEnumerator coroutine_RunToNextPoint;
		private void StartRunToNextPoint()
		{
			// Stops any earlier patrol step so only one RunToNextPoint coroutine runs at a time.
			if (coroutine_RunToNextPoint != null)
				StopCoroutine(coroutine_RunToNextPoint);

			coroutine_RunToNextPoint = RunToNextPoint();
			StartCoroutine(coroutine_RunToNextPoint);
		}

		protected override void OnPathPointChanged()
		{
			base.OnPathPointChanged();
		}

        private IEnumerator RunToNextPoint()
		{
			// An empty path gives nothing to walk, and a single point means standing on it.
			if (pathPoints.Count <= 0)
				yield break;

			if( pathPoints.Count == 1)
			{
				this.PlayAnimation(ActionType.Act_None);
				yield break;
			}

			if (pathPoints[curPathPointInd].delay != 0)
			{
				this.PlayAnimation(ActionType.Act_None);
				yield return new WaitForSeconds(pathPoints[curPathPointInd].delay);
			}

			while (isRunPaused)
				yield return new WaitForFixedUpdate();

			// A one-shot point is removed without advancing, so the next point slides into the
			// same index; other points step by pathDeltaInd. Stepping past the end of a path whose
			// last point equals its first jumps to index 1, treating it as a closed loop.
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

			// For four open points the index runs 0 to 3, then 4 flips direction and becomes 2;
			// walking back 2, 1, 0, the index reaches -1, which flips again with the pass count at
			// 2, above kPassCount, so the chest heads home.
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

			// StartRunToNextPoint is the arrival callback, so each arrival schedules the next leg.
			StartRunToObject(StartRunToNextPoint, curPath, null);
		}

		public void RunToSpawnPoint()
		{
			// Hides the click target so a leaving chest can no longer be clicked, then removes it
			// 0.1 s after it reaches the first path point.
			isRunPaused = false;
			uiItem.gameObject.SetActive(false);
			curPath = GetPathToPoint(info.path.points[0].point);
			StartRunToObject(() =>
			{
				DeInit(true, 0.1f);
			}, curPath, null);
		}
		
		private void HandleGameTimeScaleChanged(float val)
		{
			if (animator == null)
			{
				return;
			}
			// A stop saves the layer 0 state and its normalised time and shows idle; a resume
			// replays that state from the saved time, and -1 means nothing is saved.
			if (Mathf.Approximately(val, 0f))
			{
				prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
				prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				animator.Play("idle");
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

		protected float prevAnimTime;
		protected int prevAnimNameHash = -1;

		private void HandleOnClick()
		{
			m_ClickCount++;
			if (m_CurrentBlinkRoutine != null)
			{
				StopCoroutine(m_CurrentBlinkRoutine);
			}
			
			m_CurrentBlinkRoutine = StartCoroutine(BlinkRoutine());
			
			if (m_ClickCount > m_DeadClickCount - 1)
			{
				animator.SetTrigger(kDeadTriggerName);
			}
			else
			{
				AudioManager.I.PlaySound(AudioClipId.sound_chest_click);
			}
		}

		private IEnumerator BlinkRoutine()
		{
			animator.SetBool(kBlinkBoolName,true);
			yield return null;
			animator.SetBool(kBlinkBoolName,false);
		}

		public void OnDead()
		{
			// Integer Random.Range excludes its upper bound, so each of the four amounts is 3 to
			// 6.
			AudioManager.I.PlaySound(AudioClipId.sound_chest_die);
			ResourcesAmount res = new ResourcesAmount();
			res.food = UnityEngine.Random.Range(3, 7);
			res.gem = UnityEngine.Random.Range(3, 7);
			res.stone = UnityEngine.Random.Range(3, 7);
			res.wood = UnityEngine.Random.Range(3, 7);
			
			Player.I.AddResources(res, gameObject.transform.position);
			DeInit(true, 0f);
		}
	}
}
