/*
 * Keeps a game clock that advances by frame time multiplied by a game time scale, along with a
 * separate GUI scale for GUI deltas. Setting the game scale to 0 freezes gameTime, and listeners
 * of event_GameTimeScaleChanged are notified only when the scale actually changes.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class AppTimer : wqGlobalSingletonBehaviour<AppTimer>
	{
		float _guiTimeScale;
		float _gameTimeScale;

		public float gameTime;

		public float gameDTime {
			get {
				return Time.deltaTime * _gameTimeScale;
			}
		}

		public float guiDTime {
			get {
				return Time.deltaTime * _guiTimeScale;
			}
		}

		public float guiTimeScale {
			get {
				return _guiTimeScale;
			}
			set {
				_guiTimeScale = value;
			}
		}

		public float gameTimeScale {
			get {
				return _gameTimeScale;
			}
			set {
				// Approximately filters out repeat or near-equal values, so setting 1.0 again
				// while already at 1.0 raises no event.
				if (Mathf.Approximately (_gameTimeScale, value) == false) {
					_gameTimeScale = value;

					if (event_GameTimeScaleChanged != null) {
						event_GameTimeScaleChanged (value);
					}
				}
			}
		}

		public event Action<float> event_GameTimeScaleChanged;

		public override void DoAwake ()
		{
			base.DoAwake ();

			_gameTimeScale = 1.0f;
			_guiTimeScale = 1.0f;

			// The clock starts at Unity's Time.time, so it matches real time until the scale
			// differs from 1.
			gameTime = Time.time;
		}

		void Update()
		{
			gameTime += gameDTime;
		}

		public void RollBackTime(float seconds)
		{
			// Subtracting moves the clock back by the given seconds without any lower bound.
			gameTime -= seconds;
		}
	}
}
