/*
 * Plays every assigned particle system and animation at once, then stops itself after the frame in
 * which none of them is still playing.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectDefault : EffectBase
    {
        public ParticleSystem[] particleSystems;
        public Animation[] animations;

        public override void Play()
        {
            base.Play();
            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Play();
            }
            foreach (Animation animation in animations)
            {
                animation.Play();
            }
            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;

            // The check runs once per frame, and each loop exits at the first system still
            // playing. If both arrays are empty, the coroutine finishes after a single frame.
            while (!isFinish)
            {
                isFinish = true;
                foreach (ParticleSystem ps in particleSystems)
                {
                    if (ps.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }
                foreach (Animation animation in animations)
                {
                    if (animation.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }
                // Yielding 0 waits one frame, so the poll cannot block the main thread.
                yield return 0;
            }
            Stop();
        }
    }
}
