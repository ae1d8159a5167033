/*
 * A unit variant casts instead of using tools and always goes home after a job. Gremlin targets
 * take a separate route. The path stops one point short, the gremlin is told the wizard has
 * arrived, and the normal work timer is replaced by an empty coroutine. The job then ends through
 * the animation events HonkOnEnemyDone and HonkFinished, which WizardAnimationEvents forwards.
 * Every wizard registers in a shared list at start, so one that reaches a gremlin can recall the
 * others chasing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Wizard : Unit
    {
        public ParticleSystem effect_cast;
        public AnimationClip castClip;
        /// <summary>
        /// Set by OnGremlinReached; the animation events compare it with target to decide whether
        /// the job is finished.
        /// </summary>
        Gremlin currentEnemy;
        protected override void Start()
        {
            base.Start();
            ObjectsManager.I.wizards.Add(this);
        }

        /// <summary>
        /// Forces the return home and marks the wizard free before the base completion logic runs.
        /// </summary>
        protected override void OnWorkComplete()
        {
            needToReturnHomeAfterWork = true;
            isFree = true;
            base.OnWorkComplete();
        }

        /// <summary>
        /// Unlike the base version, this return is not skipped while the wizard is stunned.
        /// </summary>
        protected override void RunToHouse()
        {
            PathInfo rez = GetPathToObject(objectHouse);
            StartRunToObject(OnReturnedToHouse, rez, objectHouse);
        }

        /// <summary>
        /// Prepares a gremlin target before pathing. For a gremlin, the path is computed again and
        /// its last point, the work point appended by GetPathToObject, is removed, so the wizard
        /// stops one point earlier.
        /// </summary>
        protected override void RunToWorkObject(Action callback)
        {
            isFree = false;
			Gremlin _grTarget = target as Gremlin;
			if (target && _grTarget != null)
			{
				_grTarget.PrepareForWizard();
			}
			curPath = GetPathToObject(target);
            if (_grTarget != null)
            {
                curPath = GetPathToObject(target);
                curPath.RemoveAt(curPath.Count - 1);
            }
			base.RunToWorkObject(callback);
        }

        /// <summary>
        /// Setting objectToWorkHaveAnimation lets the base timer end early on needToStopWork. A
        /// missing target completes the job immediately. For a gremlin, an empty coroutine replaces
        /// the timer, so completion waits for the animation events.
        /// </summary>
        protected override IEnumerator AnimateWork(float duration, Action callback)
        {

            objectToWorkHaveAnimation = true;
            if (target == null)
            {
                OnWorkComplete();
                return null;
            }
            if (target.IsGremlin)
            {
                (target as Gremlin).WizardReached(this);
                return EmptyAnimateWork(duration, callback);
            }
            return base.AnimateWork(duration, callback);
        }

        public IEnumerator EmptyAnimateWork(float duration, Action callback)
        {
            yield break;
        }

        #region Animation Events
        public void HonkOnEnemyDone()
        {
            currentEnemy.RunToSpawnPoint();
        }

        public void HonkOnEnemyFinished()
        {
            if (target == this.currentEnemy)
            {
                OnWorkComplete();
            }
        }

        /// <summary>
        /// Drops the queued demolish action for this gremlin and sends home the other wizards
        /// targeting it. It then stops the current run, starts the cast animation and faces the
        /// gremlin.
        /// </summary>
        public void OnGremlinReached(Gremlin enemy)
        {
            ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, enemy);

            foreach (Wizard wiz in ObjectsManager.I.wizards)
            {
                if (wiz != this && wiz.target == enemy)
                    wiz.RunToHouse();
            }
            if (curRunCoroutine != null)
                StopCoroutine(curRunCoroutine);
            PlayAnimation(ActionType.Act_None, "cast");
            currentEnemy = enemy;
            LookAt(enemy.transform.position);
        }

        /// <summary>
        /// Runs after the cast animation. It finishes the job if the target is still the gremlin.
        /// Otherwise a busy wizard resumes running to its target and a free one goes home.
        /// </summary>
        public void HonkFinished()
        {
            if (target == this.currentEnemy)
            {
                OnWorkComplete();
            }
            else if (!isFree)
            {
                RunToWorkObject(OnWorkObjectReached);
            }
            else
            {
                RunToHouse();
            }
        }

        /// <summary>
        /// The effect is placed at the target with a z offset of -10 and destroyed after four
        /// seconds. Without a target, the effect is discarded and needToStopWork ends the work
        /// loop. Sleepyhead and Troll targets play their death animation after a delay of 1, but
        /// only if the target is still of that type then.
        /// </summary>
        public void SpawnCastEffect()
        {
            ParticleSystem eff = GameObject.Instantiate(effect_cast.gameObject).GetComponent<ParticleSystem>();
            if (target == null)
            {
                needToStopWork = true;
                GameObject.Destroy(eff.gameObject);
                return;
            }
            eff.transform.position = target.transform.position + new Vector3(0, 0, -10);
            eff.gameObject.SetActive(true);
            eff.Clear();
            eff.Play();
            GameObject.Destroy(eff.gameObject, 4);
            if (target is Sleepyhead)
            {
                Schedule.Action(() =>
                {
                    Sleepyhead sleepyhead = target as Sleepyhead;
                    if (sleepyhead != null)
                    {
                        sleepyhead.PlayDeathAnim();
                    }
                }, 1f);
            }
            if (target is Troll)
            {
                Schedule.Action(() =>
                {
                    Troll troll = target as Troll;
                    if (troll != null)
                    {
                        troll.PlayDeathAnim();
                    }
                }, 1f);
            }
        }

        public void CastEffectEnded()
        {
            
        }
        #endregion

        /// <summary>
        /// For the cast state, playback speed fits the clip to the boosted action time. A 2-second
        /// clip on a 10-second action with a coefficient of 2 gives 10 / 2 = 5 seconds and a speed
        /// of 0.4.
        /// </summary>
        public override float GetAnimationSpeed(int animNameHash)
        {
            if (animNameHash == Animator.StringToHash("Base Layer.druidCast"))
            {
                float actionDuration = ObjectsDataManager.I.GetActionTime(target.ObjectType, currentAction);
                actionDuration /= BoostsManager.I.WorkSpeedCoeff;
                return castClip.length / actionDuration;
            }
            else
            {
                return base.GetAnimationSpeed(animNameHash);
            }
        }

        /// <summary>
        /// Build, upgrade, remove, work and demolish all use the cast animation; other actions use
        /// the base choice.
        /// </summary>
        protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
        {
            string rez = null;
            if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Upgrade ||
                action == ActionType.Act_Obst_Remove || action == ActionType.Act_Obj_Work || action == ActionType.Act_Obj_Demolish)
            {
                rez = "cast";
            }
            if (string.IsNullOrEmpty(rez))
            {
                rez = base.GetAnimationNameAndEnableObjects(action, animName);
            }
            return rez;
        }

        protected override void CallSoundAccordingToAction(ActionType action)
        {
        }
    }

	/// <summary>
	/// Receives animation events on the model and forwards them to the wizard. The honk events are
	/// passed on only during a demolish action.
	/// </summary>
	public class WizardAnimationEvents : MonoBehaviour
	{
		public Wizard target;
		
		public void SpawnCastEffect()
		{
			target.SpawnCastEffect();
			AudioManager.Instance.PlaySound(AudioClipId.sound_druid_cast, 0f, 1f);
		}

		public void CastEffectEnded()
		{
			target.CastEffectEnded();
		}

		public void DuchSound()
		{
			AudioManager.Instance.PlaySound(AudioClipId.sound_druid_cast, 0f, 1f);
		}

		public void HonkOnEnemyDone()
		{
			if (target.currentAction == ActionType.Act_Obj_Demolish)
			{
				target.HonkOnEnemyDone();
			}
		}

		public void HonkFinished()
		{
			if (target.currentAction == ActionType.Act_Obj_Demolish)
			{
				target.HonkFinished();
			}
		}
	}
}
