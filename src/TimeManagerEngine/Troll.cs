/*
 * An idle troll placed on its path point, facing left when additionalInfo_2 is 0 and right when it
 * is 1; any other value starts no clip. Each completed clip queues the next one through
 * PlayNextClip. PlayDeathAnim turns off interaction, hides the model after 0.1 seconds with a
 * butterflies effect and schedules destruction after 2.1 seconds. DeInit runs its body only once.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Troll : BaseMapObject
    {
        private readonly Vector3 spriteOffset = new Vector3(0f, 0f, -50f);
        public tk2dSpriteAnimator animator;
        private int yawn_time;
        [SerializeField]
        private MeshRenderer render;
        private bool destroyed;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            transform.position = ObjectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer + spriteOffset;
            if (additionalInfo_2 == 0)
                animator.Play("Troll_stand_left");
            else if (additionalInfo_2 == 1)
                animator.Play("Troll_stand_right");
            animator.AnimationCompleted += PlayNextClip;
        }

        /// <summary>
        /// Counter trace: while yawn_time is 0 to 4, a stand clip plays and the counter goes up. At
        /// 5, a yawn plays and the counter resets to 0. Every sixth completed clip is therefore a
        /// yawn.
        /// </summary>
        private void PlayNextClip(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
        {
            if (additionalInfo_2 == 0)
            {
                string name = yawn_time == 5 ? "Troll_yawn_left" : "Troll_stand_left";
                animator.Play(name);
            }
            else if (additionalInfo_2 == 1)
            {
                string name = yawn_time == 5 ? "Troll_yawn_right" : "Troll_stand_right";
                animator.Play(name);
            }
            yawn_time = yawn_time != 5 ? yawn_time + 1 : 0;
        }

        public void PlayDeathAnim()
        {
            GetComponent<Collider>().enabled = false;
            uiItem.enabled = false;
            float destroyTime = 2.1f;
            StartCoroutine(DeathEffect(0.1f));
            DeInit(true, destroyTime);
        }

        public override bool DeInit(bool destroy, float destroyDelay)
        {
            // A second call returns true without unsubscribing again or repeating the base DeInit.
            if (destroyed)
                return true;
            destroyed = true;
            animator.AnimationCompleted -= PlayNextClip;
            return base.DeInit(destroy, destroyDelay);
        }

        IEnumerator DeathEffect(float delay)
        {
            yield return new WaitForSeconds(delay);
            EffectManager.I.CreateEffect(EffectType.kEffect_Butterflies, transform.position, null, true);
            render.enabled = false;
        }
    }
}
