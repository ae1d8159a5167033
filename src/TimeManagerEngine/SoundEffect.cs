/*
 * Adapts an AudioSource to the Effect base: Play and Stop forward to the source, and Duration is
 * the length of its assigned clip.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    [RequireComponent(typeof(AudioSource))]
    public sealed class SoundEffect : Effect
    {
        [SerializeField] private AudioSource audioSource;

        public override float Duration { get { return audioSource.clip.length; } }

        public override void Play()
        {
            audioSource.Play();
        }

        public override void Stop()
        {
            audioSource.Stop();
        }
    }
}
