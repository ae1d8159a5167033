/*
 * Deactivates its own GameObject each time the component is enabled, so the object does not stay
 * active.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class RenderBackground : MonoBehaviour
    {
        public tk2dCamera mainCamera;
        public Transform quadTransform;
        public GameObject standaloneBackground;

        private void OnEnable()
        {
            gameObject.SetActive(false);
        }
    }
}
