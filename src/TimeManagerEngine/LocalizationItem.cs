/*
 * Sets its object's text from LocalizationManager using stringId each time the object is enabled,
 * so re-enabling refreshes the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class LocalizationItem : MonoBehaviour

    {
        public string stringId;
        #region Monobehaviour callbacks
        private void Start()
        {
        }

        private void OnEnable()
        {
            // A tk2dTextMesh is preferred and needs Commit to rebuild its mesh; otherwise a Unity
            // UI Text is used, and with neither, nothing changes.
            tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
            if (textMesh != null)
            {
                textMesh.text = LocalizationManager.GetLocalizedString(stringId);
                
                textMesh.Commit();
            }
            else
            {
                Text text2dMesh = GetComponent<Text>();

                if (text2dMesh)
                {
                    text2dMesh.text = LocalizationManager.GetLocalizedString(stringId);
                }
            }
        }
        #endregion
    }
}
