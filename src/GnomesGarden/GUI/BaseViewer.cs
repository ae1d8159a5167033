/*
 * Base for menu windows that show and hide one root object; the root defaults to the component's
 * own GameObject and can start hidden.
 */
using UnityEngine;

namespace GnomesGarden.GUI
{
    public abstract class BaseViewer : MonoBehaviour
    {
        [SerializeField]
        private GameObject objectsToHide;
        [SerializeField]
        private bool hideOnAwake;

        protected virtual void Awake()
        {
            if(objectsToHide == null)
            {
                objectsToHide = gameObject;
            }

            // With hideOnAwake true the window starts closed; with false it is forced open.
            objectsToHide.SetActive(!hideOnAwake);
        }
        public virtual void Show()
        {
            objectsToHide.SetActive(true);
        }

        public virtual void Hide()
        {
            objectsToHide.SetActive(false);
        }
    }
}
