/*
 * Initializes the Yodo1 ads SDK once, when this object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MediaManager : MonoBehaviour
{
    void Start()
    {
        Yodo1U3dAds.InitializeSdk();
    }
}
