/*
 * Lets the player page through concept art sprites and save the current one to disk, and returns
 * to the extras window when hidden. Sprites are looked up using their index as the sprite name,
 * and countTexture bounds the paging. A per-profile int array has one slot per picture, with 1
 * meaning saved. Awake loads it, Download updates it and writes it back to the player profile, and
 * SetDownloaded keeps the save button in step with the current picture.
 */
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class ConceptArtWindow : BaseViewer
    {
        [SerializeField]
        private BaseViewer extraWindow;
        [SerializeField]
        private GameObject nextButton;
        [SerializeField]
        private GameObject prevButton;
        [SerializeField]
        public GameObject showObject1;
        [SerializeField]
        public GameObject showObject2;
        [SerializeField]
        public GameObject showObject3;
        [SerializeField]
        private tk2dSprite icon;
        [SerializeField]
        private int countTexture;

        [SerializeField]
        private GameObject downloadButton;

        private int currentIndex;
        /// <summary>
        /// Indexed by currentIndex; 1 marks a picture that is already saved.
        /// </summary>
        private int[] artDownloaded;

        DownloadButton download;

        protected override void Awake()
        {
            base.Awake();
            currentIndex = 0;
            SetIcon(0);

            // Must be assigned before SetDownloaded runs below, since that method drives this
            // button.
            download = downloadButton.GetComponent<DownloadButton>();
            artDownloaded = PlayerProfile.I.data.ids[PlayerProfile.Instance.data.selectedId].artDownloaded;
            if(artDownloaded == null)
            {
               // A profile with no stored array gets a fresh one sized to the sprite collection
               // and filled with zeros; it reaches the profile only on the first Download.
               artDownloaded = new int[icon.Collection.Count];
            }
            SetDownloaded();
        }

        public void NextIcon()
        {
            currentIndex++;
            // Clamped at the last picture, so with countTexture 5, pressing next at index 4 stays
            // on 4.
            if (currentIndex >= countTexture)
            {
                currentIndex = countTexture-1;
            }

            SetIcon(currentIndex);
            SetDownloaded();
        }
        public void PrevIcon()
        {
            currentIndex--;
            if (currentIndex < 0)
            {
                currentIndex = 0;
            }

            SetIcon(currentIndex);
            SetDownloaded();
        }

        private void SetIcon(int targetIndex)
        {
            icon.SetSprite(icon.Collection, targetIndex.ToString());
            // The arrows use currentIndex, not targetIndex, so callers set currentIndex first;
            // each arrow hides at its end of the range.
            nextButton.SetActive(currentIndex < countTexture -1);
            prevButton.SetActive(currentIndex != 0);
        }

        public override void Hide()
        {
            base.Hide();
            // Re-activates the three showObject targets and then shows extraWindow, which returns
            // to the extras menu.
            showObject1.SetActive(true);
            showObject2.SetActive(true);
            showObject3.SetActive(true);
            extraWindow.Show();
        }

        private void SetDownloaded()
        {
            if(artDownloaded[currentIndex] == 1)
            {
                download.SetDownloaded();
                return;
            }
            download.SetUnDownloaded();
        }

        public void Download()
        {
            if (artDownloaded[currentIndex] != 1){
                switch (Application.platform)
                {
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        {

                            string[] folders = SFB.StandaloneFileBrowser.OpenFolderPanel("", "", false);
                            string folder = folders.Length > 0 ? folders[0] : "";

                            // A cancelled folder panel returns before the slot is marked, so the
                            // picture can still be saved later.
                            if (folder == "")
                            {
                                return;
                            }

                            // This waits in place until SaveArt's task ends; a failed write
                            // returns before the slot is marked, with the button as it was.
                            if (!WriteFile.SaveArt(currentIndex.ToString(), folder).Result)
                            {
                                return;
                            }
                            artDownloaded[currentIndex] = 1;
                            download.DownloadStart();
                            StartCoroutine(download.DownloadDone());
                            // The array is stored back into the profile and saved so the mark
                            // survives a restart.
                            PlayerProfile.I.data.ids[PlayerProfile.Instance.data.selectedId].artDownloaded = this.artDownloaded;
                            PlayerProfile.I.Save();
                        }
                        break;
                    default:
                        {
                            // Other platforms save without a folder choice and pass only the index
                            // as the name.
                            if (!WriteFile.SaveArt(currentIndex.ToString()).Result)
                            {
                                return;
                            }
                            artDownloaded[currentIndex] = 1;
                            download.DownloadStart();
                            StartCoroutine(download.DownloadDone());
                            PlayerProfile.I.data.ids[PlayerProfile.Instance.data.selectedId].artDownloaded = this.artDownloaded;
                            PlayerProfile.I.Save();
                        }
                        break;
                }
            }
        }

    }
}
