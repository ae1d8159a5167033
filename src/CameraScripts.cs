/*
 * At start, and outside the Splash scene, sets the 2D Toolkit camera's orthographic size from the
 * aspect of a scaled image compared with the screen's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraScripts : MonoBehaviour
{
    public Transform imageRender;
    private tk2dCamera tk2_camera;

    void Start()
    {
        tk2_camera = GetComponent<tk2dCamera>();

        float screenRatio = (float)Screen.width / (float)Screen.height;

        float imageRatio = ((imageRender.transform.localScale.x / imageRender.transform.localScale.y) / screenRatio);

        if (tk2_camera != null)
        {
            if (SceneManager.GetActiveScene().name != "Splash")
            {
                // Example: an image scaled 20x10 on a 16:9 screen gives a ratio of 2 / 1.78 ≈
                // 1.125, so the size is 5 × 1.125 ≈ 5.63.
                tk2_camera.CameraSettings.orthographicSize = (imageRender.transform.localScale.y / 2) * imageRatio;
            }
        }
    }
}
