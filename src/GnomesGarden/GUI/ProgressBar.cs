/*
 * Each frame, swaps the bar to a full-bar sprite from mapButtonAtlas once its width reaches 899
 * units; nothing here ever changes it back.
 */
using TimeManagerEngine;
using UnityEngine;

namespace GnomesGarden.GUI
{
    public class ProgressBar : MonoBehaviour
    {
        public tk2dSpriteCollectionData mapButtonAtlas;
        public tk2dSlicedSprite progressSprite;
        private void Update()
        {
            CheckProgress();
        }

        private void CheckProgress()
        {
            if (progressSprite.dimensions.x >= 899)
            {
                progressSprite.SetSprite(mapButtonAtlas, "1_0025_load_bar_full");
            }
        }
    }
}
