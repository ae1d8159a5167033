/*
 * Loads the inspector-named scene on click. For MetaMap it also plays a click sound, and once
 * RealLevel is 50 or more it appends Extra to the stored name and loads that scene instead.
 */
namespace ColorSpin.UI 
{
    using TimeManagerEngine;

    using UnityEngine;

    public sealed class SceneLauncherButton : MonoBehaviour 
    {
        [SerializeField]
        private string sceneName;

        [SerializeField]
        private bool ascyncLoad;

        public void OnButtonClicked() {
            if (sceneName == "MetaMap") {
                wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click, 0f, 1f);

                if (Player.I.RealLevel > 49) {
                    this.sceneName = this.sceneName + "Extra";
                }
            }

            Application.LoadLevel(sceneName);
        }
    }
}
