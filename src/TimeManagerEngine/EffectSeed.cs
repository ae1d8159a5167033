/*
 * Flies a magic-tree seed sprite along an arc to a target, then lets its stars fade before ending.
 * Play marks the effect as playing and picks the sprite "seed_magic_tree_" plus seedIndex, so
 * index 3 gives "seed_magic_tree_3". It then starts Flying, which uses the same curve scheme as
 * EffectItemFly with a higher arc and faster speed.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class EffectSeed : EffectBase
    {
        public tk2dSpriteCollectionData seedAtlas;
        public tk2dSprite seedSprite;
        public ParticleSystem starParticles;

        public void Play(Vector3 from, Vector3 to, int seedIndex)
        {
            Play();

            seedSprite.SetSprite(seedAtlas, "seed_magic_tree_" + seedIndex);
            StartCoroutine(Flying(from, to));
        }

        /// <summary>
        /// The control point sits 200 above the higher end, so on a level 400-unit trip the curve's
        /// midpoint is 100 above the ends. At 900 units per second of guiDTime that trip takes
        /// about 0.44 s. The last frame may overshoot t = 1, so the position snaps to the target
        /// after the loop.
        /// </summary>
        IEnumerator Flying(Vector3 from, Vector3 to)
        {
            from.z = to.z;
            Vector3 fly_direction = to - from;
            float distance = fly_direction.magnitude;
            fly_direction.Normalize();
            Vector3 middle_pnt = from + fly_direction * (distance / 2f);
            middle_pnt.y = Mathf.Max(from.y, to.y) + 200f;
            float curr_distance = 0f;
            Vector3 offset = Vector3.zero;
            Vector3 pos = Vector3.zero;

            starParticles.Play();

            while (curr_distance < distance)
            {
                offset = fly_direction * 900f * AppTimer.Instance.guiDTime;
                curr_distance = curr_distance + offset.magnitude;
                pos = GetCurveValue(from, middle_pnt, to, curr_distance / distance);
                transform.position = pos;

                yield return 0;
            }

            transform.position = to;
            // The stars keep emitting for 2 s at the target, then get 0.5 s to fade before Stop.
            yield return new WaitForSeconds(2f);
            starParticles.Stop();
            yield return new WaitForSeconds(0.5f);

            Stop();
        }

        static Vector3 GetCurveValue(Vector3 _p0, Vector3 _p1, Vector3 _p2, float _t)
        {
            return _p0 * (1 - _t) * (1 - _t) + _p1 * 2 * _t * (1 - _t) + _p2 * _t * _t;
        }
    }
}
