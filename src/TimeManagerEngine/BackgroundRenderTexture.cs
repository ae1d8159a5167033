/*
 * Owns the render texture that BackTextureManager draws the level background into; on Start it
 * creates it at the tk2d target resolution and assigns it to backMaterial.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class BackgroundRenderTexture : wqGlobalSingletonBehaviour<BackgroundRenderTexture> {
		
	public Material backMaterial;

		[HideInInspector]
	public RenderTexture backRTexture;

	private void Start ()
	{
			// A texture that is already assigned is kept; otherwise one is created with a 16-bit
			// depth buffer.
			if (backRTexture == null) {
				int w = (int)tk2dCamera.Instance.TargetResolution.x;
				int h = (int)tk2dCamera.Instance.TargetResolution.y;

  				backRTexture = new RenderTexture (w, h, 16);
				backRTexture.Create ();
				backMaterial.mainTexture = backRTexture;
			}
		}
	}
}
