/*
 * Shows one soundtrack clip as a row with its name, a play/pause toggle and a save button. It
 * raises Resumed or Paused so that an owner can start and stop the actual playback. Show must be
 * called before any button is used, because it sets the clip and fetches the DownloadButton
 * component. Whether a clip was saved is kept in PlayerPrefs under the clip's name, where 1 means
 * saved.
 */
using System;
using ValviLix.UnityDatabase;
using GnomesGarden.Utils;
using SFB;
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class AudioPlayerView : BaseViewer
    {
        [SerializeField]
        private tk2dTextMesh audioClipName;
        [SerializeField]
        private GameObject playButton;
        [SerializeField]
        private GameObject pauseButton;
        [SerializeField]
        private GameObject downLoadButton;

        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<AudioClip> Resumed = audioClip => { };

        public event Action<AudioClip> Paused = audioClip => { };

        private AudioClip target;

        private DownloadButton download;

        public void Show(AudioClip audioClip)
        {
            base.Show();
            this.target = audioClip;
            this.Reset();
            this.audioClipName.text = audioClip.name;

            download = downLoadButton.GetComponent<DownloadButton>();
            // This only switches the button to its saved look; any value other than 1 leaves the
            // button's state as it was.
            if (PlayerPrefs.GetInt(target.name, 0) == 1)
            {
                download.SetDownloaded();
            }
        }

        public void Reset()
        {
            this.playButton.SetActive(true);
            this.pauseButton.SetActive(false);
        }

        public void OnPlayButtonClicked()
        {
            if (this.target != null)
            {
                this.Resumed(this.target);
            }

            // The buttons flip even when no clip is set, so the row always shows pause after play
            // is pressed.
            this.playButton.SetActive(false);
            this.pauseButton.SetActive(true);
        }

        public void OnPauseButtonClicked()
        {
            if (this.target != null)
            {
                this.Paused(this.target);
            }

            this.playButton.SetActive(true);
            this.pauseButton.SetActive(false);
        }

        public void OnDownloadButtonClicked()
        {
            if (!download.isDownloaded)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        {

                            // On desktop the player picks a folder; an empty result means the
                            // panel was cancelled, and then nothing is saved or recorded.
                            string[] folders = StandaloneFileBrowser.OpenFolderPanel("", "", false);
                            string folder = folders.Length > 0 ? folders[0] : "";

                            if (folder == "")
                            {
                                return;
                            }

                            // This blocks the frame until SaveClip's task ends; a failed write
                            // returns with the button as it was, so the saved flag is set only
                            // after a write succeeds.
                            if (!WriteFile.SaveClip(target.name, folder).Result)
                            {
                                return;
                            }
                            download.DownloadStart();
                            StartCoroutine(download.DownloadDone());
                            PlayerPrefs.SetInt(target.name, 1);
                        }
                        break;
                    default:
                        {
                            // Other platforms save without a chosen folder, which leaves the
                            // location to WriteFile.SaveClip.
                            if (!WriteFile.SaveClip(target.name).Result)
                            {
                                return;
                            }
                            download.DownloadStart();
                            StartCoroutine(download.DownloadDone());
                            PlayerPrefs.SetInt(target.name, 1);
                        }
                        break;
                }
            }
        }
    }
}
