/*
 * Keeps a static frame delta that ignores the time scale. Init seeds the last real time, and
 * Update must then run once per frame before anything reads deltaTime, such as the UI sprite
 * animator.
 */
using UnityEngine;

/// <summary>
///	A Time-like class that complements tk2dUIUpdater
/// dependent on its update call, 
/// for use in UI updates that lag behind scenes
/// that depend on Time.realTimeSinceStartup
/// </summary>
public static class tk2dUITime
{
	public static float deltaTime
	{
		get { return _deltaTime; }
	}

	private static double lastRealTime = 0;
	private static float _deltaTime = 1.0f / 60.0f;

	public static void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update()
	{
		double realTime = Time.realtimeSinceStartup;
		// If we're paused, cap the delta time at 1/15 s for UI elements
		if (Time.timeScale < 1.0e-3f)
		{
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(realTime - lastRealTime));
		}
		else
		{
			// otherwise, normalise Time.deltaTime
			_deltaTime = Time.deltaTime / Time.timeScale;
		}

		// This is stored in both branches, so the paused branch measures only the latest frame's
		// real interval. Example: a 0.5 s stall while paused yields min(1/15, 0.5), about 0.067 s.
		lastRealTime = realTime;
	}
}
