/*
 * On enable, shows the selected profile's total earned stars over a fixed total of 180, summing
 * only positive entries.
 */
using TimeManagerEngine;
using UnityEngine;

namespace GnomesGarden.GUI
{
    public sealed class StarsView : MonoBehaviour
    {
        [SerializeField]
        private tk2dTextMesh starsText;

        private void OnEnable()
        {
            starsText.text = string.Format("{0} / {1}", PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].levelStars.Where(s => s > 0).Sum().ToString(), 180);
        }
    }
}
