/*
 * A map object standing on its path point whose animators stay off after Init. Once game time is
 * running, they are switched on after a delay of timeStart * interval seconds, and they are
 * switched off again whenever the game time scale is zero. DeInit shows a feather or raccoon
 * effect depending on isEffect and may award an achievement based on the player's level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Sleepyhead : BaseMapObject
    {
        private float interval = 0.5f;
        public List<Animator> animator;
        public Transform modelPivot;
        public Renderer renderer_pathBlocker;
        public bool isEffect = false;
        [HideInInspector]
        public float timeStart;
        bool isPause;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            // Uses the same depth offset as moving objects and tilts the whole object by -30 on x.
            transform.position = ObjectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer;
            transform.localEulerAngles = new Vector3(-30f, 0, 0);
            // Turns the model pivot toward spawnPoint in local space with the angle-from-up rule
            // used by BaseMoveableObject, negated when the target is to the left.
            Vector3 modelPos = modelPivot.localPosition;
            Vector3 dir = spawnPoint;
            modelPos.z = spawnPoint.z;
            dir -= modelPos;
            dir.Normalize();
            float angle = Mathf.Acos(Vector3.Dot(dir, Vector3.up)) * Mathf.Rad2Deg;
            if (dir.x < 0)
                angle *= -1f;
            modelPivot.localEulerAngles = new Vector3(0, angle, 0);
            animator.ForEach(a => a.enabled = false);
        }

        protected override void Update()
        {
            // While isPause is false, every running frame starts another DelayedAnimation. The
            // first one to finish sets isPause, and from then on the animators are simply
            // re-enabled each running frame.
            if (AppTimer.Instance.gameTimeScale > 0)
            {
                if (isPause)
                {
                    animator.ForEach(a => a.enabled = true);
                }
                else
                {
                    StartCoroutine(DelayedAnimation());
                }
            }
            else
            {
                animator.ForEach(a => a.enabled = false);
            }

            base.Update();
        }

        public void PlayDeathAnim()
        {
            // Turns off the collider and the UI item so the object can no longer be interacted
            // with, then fires the sleepDead trigger on every animator.
            GetComponent<Collider>().enabled = false;
            uiItem.enabled = false;
            animator.ForEach(a => a.SetTrigger("sleepDead"));
        }

        public override bool DeInit(bool destroy, float destroyDelay)
        {
            if (this.isEffect)
            {
                AudioManager.I.PlaySound(AudioClipId.sound_city_duck, 0f, 1f);
                EffectManager.I.CreateEffect(EffectType.kEffect_Feather, transform.position, null, true);
            }
            else
            {
                EffectManager.I.CreateEffect(EffectType.kEffect_Racoon, transform.position, null, true);
            }

            // The delay is forced to 0. Above level 13, a non-effect object earns Hunter. At level
            // 13 or below, an effect object earns BirdStorm. Other cases earn nothing.
            destroyDelay = 0f;
            if (Player.I.RealLevel > 13)
            {
                if (!this.isEffect)
                    AchievementManager.Instance.EarnAchievement(AchievementType.Hunter);
            }
            else if (this.isEffect)
                AchievementManager.Instance.EarnAchievement(AchievementType.BirdStorm);

            return base.DeInit(destroy, destroyDelay);
        }

        IEnumerator DelayedAnimation()
        {
            // For example, a timeStart of 3 with interval 0.5 waits 1.5 seconds. WaitForSeconds
            // counts scaled time.
            float delay = (timeStart) * interval;
            yield return new WaitForSeconds(delay);
            animator.ForEach(a => a.enabled = true);
            isPause = true;
        }
    }
}
