/*
 * Finish-level effect that starts all assigned particle systems, polls each frame until none is
 * playing, and then waits three more seconds before stopping.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectFinishLevel : EffectBase
    {
        public ParticleSystem[] particleSystems;

        public override void Play()
        {
            base.Play();
            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Play();
            }
            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;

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
                yield return 0;
            }

            // The extra three seconds keep IsPlaying true, and delay OnFinishEffect, beyond the
            // particles' own lifetime.
            yield return new WaitForSeconds(3f);
            Stop();
        }
    }
}
