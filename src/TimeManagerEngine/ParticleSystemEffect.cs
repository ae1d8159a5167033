/*
 * Adapts a ParticleSystem to the Effect base: Play and Stop forward to it, and Duration adds the
 * system's duration to its constant start lifetime.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    [RequireComponent(typeof(ParticleSystem))]
    public sealed class ParticleSystemEffect : Effect
    {
        [SerializeField] private ParticleSystem effect;

        /// <summary>
        /// A 2 s duration plus a 1.5 s lifetime gives 3.5 s.
        /// </summary>
        public override float Duration { get { return effect.main.duration + effect.main.startLifetime.constant; } }

        public override void Play()
        {
            effect.Play();
        }

        public override void Stop()
        {
            effect.Stop();
        }
    }
}
