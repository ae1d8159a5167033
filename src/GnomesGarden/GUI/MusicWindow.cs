/*
 * Soundtrack window that pairs each AudioPlayerView with the clip at the same index. It plays the
 * chosen clip on its own AudioSource while pausing the game's background music. Views relay play
 * and pause clicks through events. Closing the window stops playback, resumes the background music
 * and reopens the extras window.
 */
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class MusicWindow : BaseViewer
    {
        [SerializeField]
        private BaseViewer extraWindow;
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private List<AudioClip> audioClips = new List<AudioClip>();
        [SerializeField]
        private List<AudioPlayerView> audioViews = new List<AudioPlayerView>();

        [SerializeField]
        public GameObject showObject1;
        [SerializeField]
        public GameObject showObject2;
        [SerializeField]
        public GameObject showObject3;

        public override void Show()
        {
            base.Show();

            for (int i = 0; i < this.audioViews.Count; i++)
            {
                if (i < this.audioClips.Count)
                {
                    var audioView = this.audioViews[i];
                    audioView.Show(this.audioClips[i]);
                    // Removing the handlers first keeps one subscription per view when Show runs
                    // again.
                    audioView.Resumed -= this.OnClipResumed;
                    audioView.Paused -= this.OnClipPaused;
                    audioView.Resumed += this.OnClipResumed;
                    audioView.Paused += this.OnClipPaused;
                }
                else
                {
                    // Views beyond the number of clips are hidden.
                    this.audioViews[i].Hide();
                }
            }
        }

        public override void Hide()
        {
            audioSource.Stop();
            AudioManager.I.ResumeMusic();

            base.Hide();
            showObject1.SetActive(true);
            showObject2.SetActive(true);
            showObject3.SetActive(true);
            extraWindow.Show();
        }

        private void OnClipResumed(AudioClip audioClip)
        {
            // Sets the row of the clip that was playing back to its play button, so only one row
            // shows pause. For example, with clip 0 playing, pressing play on row 2 resets row 0
            // and switches the source to clip 2.
            if (this.audioSource.clip != null)
            {
                int i = this.audioClips.IndexOf(this.audioSource.clip);

                if (i >= 0 && i < this.audioViews.Count)
                {
                    this.audioViews[i].Reset();
                }
            }

            this.audioSource.clip = audioClip;
            this.audioSource.Play();

            AudioManager.I.PauseMusic();
        }

        private void OnClipPaused(AudioClip audioClip)
        {
            // The clip stays assigned to the source after stopping, so the next resume still
            // resets that clip's row.
            this.audioSource.Stop();
            AudioManager.I.ResumeMusic();
        }
    }
}
