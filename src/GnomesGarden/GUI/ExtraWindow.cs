/*
 * Extras hub that opens either the music window or the concept art window and then hides itself;
 * each of those windows shows this one again when it is hidden.
 */
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class ExtraWindow : BaseViewer
    {
        [SerializeField]
        private BaseViewer musicWindow;
        [SerializeField]
        private BaseViewer conceptArtWindow;
        [SerializeField]
        public GameObject hideObject1;
        [SerializeField]
        public GameObject hideObject2;
        [SerializeField]
        public GameObject hideObject3;

        public void OnMusicWindowClicked()
        {
            this.musicWindow.Show();
            this.Hide();
        }

        public void OnConceptArtWindowClicked()
        {

            this.conceptArtWindow.Show();
            this.Hide();
        }
    }
}
