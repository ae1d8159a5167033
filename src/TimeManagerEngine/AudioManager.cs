/*
 * A global audio player for one-shot sounds and background music. DoAwake indexes every sound and
 * music entry by id in one dictionary and creates the music AudioSource. Sounds draw AudioSources
 * from a pool that grows on demand, and each source returns to the pool after its clip's length.
 * Music runs as one coroutine at a time: either one repeated track from PlayMusic or a random
 * game-music playlist from PlayGameMusic, and each stops the other. Volume is always the entry
 * volume times the player's setting divided by 100.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class AudioManager : wqGlobalSingletonBehaviour<AudioManager>
    {

        [SerializeField]
        private List<AudioClipEntity> soundAudioClipEntities;

        [SerializeField]
        private List<AudioClipEntity> musicAudioClipEntities;

        [SerializeField]
        private List<AudioClipId> gameMusicIds;

        /// <summary>
        /// Holds idle sound sources; a source is out of this list while its clip plays.
        /// </summary>
        private List<AudioSource> freeSoundSources = new List<AudioSource>();
        private AudioSource musicSource;

        private Dictionary<AudioClipId, AudioClipEntity> cachedAudioClipEntities;
        private AudioClipEntity currentPlayingMusicClip;

        private AudioClipId musicClip;

        public AudioClipId GetMusicClipId
        {
            get
            {
                return musicClip;
            }
        }

        /// <summary>
        /// With both limits at 1, the playlist plays one randomly chosen track per pass, followed
        /// by 0 seconds of silence.
        /// </summary>
        private const int MIN_MUSIC_CLIPS_IN_ROW = 1;
        private const int MAX_MUSIC_CLIPS_IN_ROW = 1;
        private const int SILENCE_TIME_SECONDS = 0;
        private const float FADE_TIME_SECONDS = 0.4f;

        /// <summary>
        /// Set while PlayingGameMusic runs. It stops a second playlist from starting and tells
        /// PlayingMusic to stop the running one.
        /// </summary>
        private bool gameMusicPlayingNow;

        private Coroutine musicCoroutine;

        public bool musicPaused = false;

        /// <summary>
        /// Runs on every music volume change and sets the volume directly. A fade in progress
        /// overwrites it on its next frame, using the new setting.
        /// </summary>
        public void UpdateMusic()
        {
            if (currentPlayingMusicClip != null)
            {
                musicSource.volume = (Player.Instance.MusicVolume / 100.0f) * currentPlayingMusicClip.Volume;
            }
        }

        public override void DoAwake()
        {
            base.DoAwake();
            Player.I.event_music_volume_changed += UpdateMusic;
            gameObject.AddComponent<AudioListener>();

            musicSource = CreateNewAudioSource();

            // Dictionary.Add throws on a repeated id, so ids must be unique across the sound and
            // music lists combined.
            cachedAudioClipEntities = new Dictionary<AudioClipId, AudioClipEntity>();
            if (soundAudioClipEntities != null)
            {
                foreach (var entity in soundAudioClipEntities)
                {
                    cachedAudioClipEntities.Add(entity.Id, entity);
                }
            }
           
            if (musicAudioClipEntities != null)
            {
                foreach (var entity in musicAudioClipEntities)
                {
                    cachedAudioClipEntities.Add(entity.Id, entity);
                }
            }
        }

        private AudioSource CreateNewAudioSource()
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.loop = false;

            return newSource;
        }

        public override void DoDestroy()
        {
            StopAllCoroutines();

            base.DoDestroy();
        }

        /// <summary>
        /// Example: an entry volume of 0.5 and a SoundVolume of 80 play at 0.5 × 0.8 = 0.4. A
        /// non-zero delay defers the whole call through PlaySoundDelayed.
        /// </summary>
        public void PlaySound(AudioClipId soundId, float delay = 0f, float pitch = 1f)
        {
            if (!delay.Equals(0f))
            {
                StartCoroutine(PlaySoundDelayed(soundId, delay, pitch));
                return;
            }

            if (!cachedAudioClipEntities.ContainsKey(soundId))
            {
                return;
            }

            if (freeSoundSources.Count == 0)
            {
                freeSoundSources.Add(CreateNewAudioSource());
            }

            AudioSource sourceToUse = freeSoundSources[0];
            freeSoundSources.Remove(sourceToUse);

            sourceToUse.clip = cachedAudioClipEntities[soundId].TargetAudioClip;
            sourceToUse.pitch = pitch;
            sourceToUse.volume = cachedAudioClipEntities[soundId].Volume * (Player.Instance.SoundVolume / 100.0f);

            sourceToUse.Play();

            // Returns the source to the pool once the clip's length in seconds has passed.
            StartCoroutine(MakeSoundAudioSourceFree(sourceToUse, cachedAudioClipEntities[soundId].TargetAudioClip.length));
        }

        public void StopPlaySound(AudioClipId soundId)
        {
            AudioSource[] sources = GetComponents<AudioSource>();
            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i].clip == cachedAudioClipEntities[soundId].TargetAudioClip)
                {
                    sources[i].Stop();
                }
            }
        }
        
        private IEnumerator MakeSoundAudioSourceFree(AudioSource source, float delay)
        {
            yield return new WaitForSeconds(delay);

            source.Stop();

            freeSoundSources.Add(source);
        }

        private IEnumerator PlaySoundDelayed(AudioClipId soundId, float delay, float pitch)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(soundId, 0f, pitch);
        }

        /// <summary>
        /// Stops the running music coroutine without a fade, then starts the new one, which fades
        /// the previous track down itself.
        /// </summary>
        public void PlayMusic(AudioClipId musicId)
        {
            
            if (musicCoroutine != null)
            {
                StopCoroutine(musicCoroutine);
            }
            musicCoroutine = StartCoroutine(PlayingMusic(musicId));
            musicClip = musicId;
        }

		/// <summary>
		/// Pause and resume act only while musicCoroutine is set. PlayingGameMusic clears it, so
		/// pausing has no effect during game music.
		/// </summary>
		public void PauseMusic()
		{
			if (musicCoroutine != null) {
				musicPaused = true;
				musicSource.Pause ();
			}
		}

		public void ResumeMusic()
		{
			if (musicCoroutine != null && musicPaused) {
				musicPaused = false;
				musicSource.Play ();
			}
		}


        /// <summary>
        /// MusicFadeOut lowers the volume to zero and MusicFadeIn raises it to the target. Each
        /// pass restarts the clip from silence, raises the volume over 0.4 s,
        /// holds for the clip length minus 0.8 s, then lowers it over 0.4 s; a 60 s clip holds for
        /// 59.2 s.
        /// </summary>
        private IEnumerator PlayingMusic(AudioClipId musicId)
        {
            if (gameMusicPlayingNow)
            {
                // Stopping by name works because PlayGameMusic starts that coroutine by its string
                // name.
                StopCoroutine("PlayingGameMusic");
                gameMusicPlayingNow = false;
            }

            if (currentPlayingMusicClip != null)
            {
                yield return StartCoroutine(MusicFadeOut());
            }

            while (true)
            {
				while (musicPaused) {
					yield return null;
				}
                if (cachedAudioClipEntities.ContainsKey(musicId))
                {
                    currentPlayingMusicClip = cachedAudioClipEntities[musicId];

                    musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
                    musicSource.volume = 0;
                    musicSource.loop = true;
                    musicSource.Play();
                }

                yield return StartCoroutine(MusicFadeIn());

                // If musicId is not in the cache, the previous entry keeps playing; if there was
                // no previous entry, the loop ends.
                if (currentPlayingMusicClip != null)
                    yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - FADE_TIME_SECONDS * 2);
                else
                    break;
                yield return StartCoroutine(MusicFadeOut());
            }
        }

        public void PlayGameMusic()
        {
            StartCoroutine("PlayingGameMusic");
        }

        private IEnumerator PlayingGameMusic()
        {
            if (gameMusicPlayingNow)
            {
                yield break;
            }

            if (musicCoroutine != null)
            {
                StopCoroutine(musicCoroutine);
                yield return StartCoroutine(MusicFadeOut());
                musicCoroutine = null;
            }

            gameMusicPlayingNow = true;

            while (true)
            {
                List<AudioClipId> ids = new List<AudioClipId>();
                if (gameMusicIds == null)
                {
                    break;
                }

                foreach (var id in gameMusicIds)
                {
                    ids.Add(id);
                }

                // Random.Range on ints excludes the upper bound, which is why 1 is added.
                int countClips = UnityEngine.Random.Range(MIN_MUSIC_CLIPS_IN_ROW, MAX_MUSIC_CLIPS_IN_ROW + 1);

                // Random entries are dropped until countClips remain. Every game music id must be
                // a key in the cache, or the lookup below throws.
                while (ids.Count > countClips)
                {
                    ids.RemoveAt(UnityEngine.Random.Range(0, ids.Count));
                }

                foreach (var id in ids)
                {
                    currentPlayingMusicClip = cachedAudioClipEntities[id];
                    musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
                    musicSource.volume = 0;
                    musicSource.Play();

                    yield return StartCoroutine(MusicFadeIn());
                    yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - FADE_TIME_SECONDS * 2);
                    yield return StartCoroutine(MusicFadeOut());
                }

                yield return new WaitForSeconds(SILENCE_TIME_SECONDS);
            }
        }

        private IEnumerator MusicFadeOut()
        {
            float elapsedTime = 0f;

            while (elapsedTime <= FADE_TIME_SECONDS)
            {
                float targetVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
                // A linear ramp from the target down to 0. With a target of 0.6, at 0.2 s the
                // change is 0.5 × 0.6 = 0.3, giving a volume of 0.3. The target is re-read each
                // frame, and the line after the loop forces exactly 0.
                float changePerUpdate = (elapsedTime / FADE_TIME_SECONDS) * targetVolume;

                musicSource.volume = Mathf.MoveTowards(targetVolume, 0f, changePerUpdate);
                elapsedTime += Time.deltaTime;

                yield return null;
            }

            musicSource.volume = 0f;
        }

        private IEnumerator MusicFadeIn()
        {
            float elapsedTime = 0f;
            float cachedVolume = musicSource.volume;

            while (elapsedTime <= FADE_TIME_SECONDS)
            {
                if (currentPlayingMusicClip == null)
                    yield break;

                float targetVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
                // A linear ramp from the starting volume to the target, which is re-read each
                // frame. Going from 0 to 0.8, at 0.1 s the change is 0.25 × 0.8 = 0.2. The line
                // after the loop sets the exact target.
                float changePerUpdate = (elapsedTime / FADE_TIME_SECONDS) * Mathf.Abs(cachedVolume - targetVolume);

                musicSource.volume = Mathf.MoveTowards(cachedVolume, targetVolume, changePerUpdate);
                elapsedTime += Time.deltaTime;

                yield return null;
            }

            musicSource.volume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
        }
    }
}
