/*
 * Holds a camera anchor reference; Start does no work.
 */
using TimeManagerEngine;
using UnityEngine;

public class MobilePlatformFixer : MonoBehaviour
{
    [SerializeField]
    private tk2dCameraAnchor tk2DCameraAnchor;

    private void Start()
    {
    }
}
