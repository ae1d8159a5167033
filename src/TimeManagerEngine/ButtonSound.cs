/*
 * Plays the button click sound through AudioManager whenever the tk2dUIItem on the same object is
 * clicked; Awake needs that component to be present.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ButtonSound : MonoBehaviour
    {
        private tk2dUIItem item;

        private void Awake() {
            item = gameObject.GetComponent<tk2dUIItem> ();
            item.OnClick += OnClick;
        }

        private void OnClick() {
            AudioManager.I.PlaySound (AudioClipId.sound_btn_click, 0.0f, 1.0f);
        }
    }
}
