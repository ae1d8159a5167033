// Plain stand-in for 2D Toolkit (camera and camera anchor), written from the game's callers.
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraSettings
{
    public float orthographicSize = 1f;
}

/// <summary>The 2D camera: the game's native resolution, the screen's (target) resolution and a zoom factor.</summary>
public class tk2dCamera : MonoBehaviour
{
    private static tk2dCamera instance;

    public int nativeResolutionWidth = 1024;
    public int nativeResolutionHeight = 768;
    [SerializeField] private tk2dCameraSettings cameraSettings = new tk2dCameraSettings();
    [SerializeField] private float zoomFactor = 1f;

    /// <summary>The first active tk2dCamera.</summary>
    public static tk2dCamera Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<tk2dCamera>();
            return instance;
        }
    }

    public tk2dCameraSettings CameraSettings { get { return cameraSettings; } }

    public float ZoomFactor
    {
        get { return zoomFactor; }
        set { zoomFactor = value; }
    }

    public Vector2 NativeResolution { get { return new Vector2(nativeResolutionWidth, nativeResolutionHeight); } }

    public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }

    private void Awake()
    {
        if (instance == null) instance = this;
    }
}

/// <summary>Keeps an object at a screen anchor, offset by AnchorOffsetPixels.</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
    [SerializeField] private Vector2 anchorOffsetPixels;

    public Vector2 AnchorOffsetPixels
    {
        get { return anchorOffsetPixels; }
        set { anchorOffsetPixels = value; }
    }
}
