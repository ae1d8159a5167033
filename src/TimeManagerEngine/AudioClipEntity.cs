/*
 * A serializable inspector entry that pairs an AudioClipId with its AudioClip and a per-clip
 * volume, exposed read-only to AudioManager.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
    [Serializable]
    public class AudioClipEntity
    {
        [SerializeField]
        private AudioClipId id;
        [SerializeField]
        private AudioClip targetAudioClip;

        public AudioClipId Id
        {
            get
            {
                return id;
            }
        }

        public AudioClip TargetAudioClip
        {
            get
            {
                return targetAudioClip;
            }
        }

        /// <summary>
        /// Defaults to 1 and is multiplied by the player's 0–100 volume setting divided by 100
        /// whenever the clip plays.
        /// </summary>
        [SerializeField]
        private float volume = 1f;

        public float Volume
        {
            get
            {
                return volume;
            }
        }
    }
}
