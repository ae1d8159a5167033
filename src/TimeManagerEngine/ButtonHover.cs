/*
 * Shows a message panel with localized text while the pointer hovers over this object's
 * tk2dUIItem, and hides it on hover-out. Handlers are attached in OnEnable and removed in
 * OnDisable, so the subscription follows the object's active state and is never added twice.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ButtonHover : MonoBehaviour
    {
        [SerializeField]
        private GameObject messagePanel;

        [SerializeField]
        private string localization;

        [SerializeField]
        private tk2dTextMesh info;
        
        Vector3 position = new Vector3(300, 50, 0);

        Vector3 posButton;

        private void OnEnable()
        {
            posButton = transform.position;

            GetComponent<tk2dUIItem>().OnHoverOver += OnHoverOverExtraButton;
            GetComponent<tk2dUIItem>().OnHoverOut += OnHoverOutExtraButton;
        }

        private void OnDisable()
        {
            GetComponent<tk2dUIItem>().OnHoverOver -= OnHoverOverExtraButton;
            GetComponent<tk2dUIItem>().OnHoverOut -= OnHoverOutExtraButton;
        }

        public void OnHoverOverExtraButton()
        {
            if (messagePanel != null)
            {
                messagePanel.SetActive(true);
                // The localization key is looked up each time the panel opens, so the text follows
                // the current language; a null messagePanel skips both showing and hiding.
                info.text = LocalizationManager.GetLocalizedString(localization);         
            }
        }

        public void OnHoverOutExtraButton()
        {
            if (messagePanel != null)
            {
                messagePanel.SetActive(false);
            }
        }
    }
}
