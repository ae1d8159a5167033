/*
 * Applies m_SepiaMaterial to the camera's rendered image with Graphics.Blit in OnRenderImage,
 * copying the image unchanged when no material is assigned.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class SepiaCameraEffect : MonoBehaviour
    {
        [SerializeField]
        private Material m_SepiaMaterial;

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if(m_SepiaMaterial == null)
                Graphics.Blit(source, destination);
            else
                Graphics.Blit(source, destination, m_SepiaMaterial);
        }
    }
}
