/*
 * Level-up effect that plays one particle system and, after a fixed two seconds, deactivates that
 * system's GameObject and stops, raising OnFinishEffect.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectBuildingLevelUp : EffectBase
    {
        public ParticleSystem particleSys;

        public override void Play()
        {
            base.Play();
            particleSys.Play();
            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            yield return new WaitForSeconds(2f);
            particleSys.gameObject.SetActive(false);
            Stop();
        }
    }
}
