/*
 * Fills an info panel for one world when its button is pressed. It shows the levels counted and
 * the stars earned over a slice of the profile's per-level star list. It then opens the panel and
 * blocks map input.
 */
using TimeManagerEngine;
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class StageInfo : MonoBehaviour
    {
        [SerializeField]
        private int world;
        [SerializeField]
        private int fromLvl;
        [SerializeField]
        private int toLvl;

        [SerializeField]
        private tk2dTextMesh levels;
        [SerializeField]
        private tk2dTextMesh stars;
        [SerializeField]
        private tk2dTextMesh worldText;

        [SerializeField]
        private GameObject messagePanel;

        public void OnButtonClciked()
        {
            // The slice starts at fromLvl + 10 and holds toLvl - fromLvl entries; for example,
            // fromLvl 0 and toLvl 15 read entries 10 to 24.
            var level = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].levelStars.Skip(this.fromLvl + 10).Take(this.toLvl - this.fromLvl);
            int starsCount = level.Where(s => s > 0).Sum();

            // Levels with a non-negative star value count as done, and the maximum stars shown is
            // three per level in the slice.
            this.levels.text = string.Format("{0}/{1}", level.Where(s => s >= 0).Count(), level.Count());
            this.stars.text = string.Format("{0}/{1}", starsCount, level.Count() * Player.MAX_STARS);
            this.stars.text = string.Format("{0}/{1}", starsCount, level.Count() * Player.MAX_STARS);
            // The header is the localized header_info_panel string followed by the world number.
            worldText.text = LocalizationManager.GetLocalizedString("header_info_panel") + " " + world.ToString();
            // The panel is the grandparent object of the stars text.
            this.stars.transform.parent.parent.gameObject.SetActive(true);

            MetaMapManager.Instance.BlockInput();
        }
    }
}
