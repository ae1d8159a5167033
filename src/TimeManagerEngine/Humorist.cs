/*
 * Runs a humorist unit whose work is a timed stint, with its model hidden, that lasts longer as
 * its house level rises.
 */
namespace TimeManagerEngine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI;
    using UnityEngine;
	using Object = UnityEngine.Object;
	
	public class Humorist : Unit
    {
		/// <summary>
		/// Level 1 gives 20 s, level 2 gives 30 s and level 3 gives 40 s; no house, or any other
		/// level, gives 20 s.
		/// </summary>
		private float SpeedUpTime
		{
			get 
			{
				if (objectHouse == null)
					return 20f;
				
				if (objectHouse.level == 1)
					return 20f;
				else if (objectHouse.level == 2)
					return 30f;
				else if (objectHouse.level == 3)
					return 40f;
				
				return 20f;
			}
		}
		
		protected override IEnumerator AnimateWork(float duration, Action callback)
		{
			PlayAnimation(ActionType.Act_None, "idle");
			float currentTime = 0f;
			float maxTime = SpeedUpTime;

			PlayAnimation(currentAction, "Work");
			CallSoundAccordingToAction(currentAction);
			
			// Ignores duration and counts game delta time up to SpeedUpTime, showing the remaining
			// time on the work panel each frame, for example 30 s at level 2.
			while (currentTime < maxTime)
			{
				currentTime += AppTimer.I.gameDTime;
				if (currWorkPanel != null)
					currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(maxTime - currentTime));
				yield return null;
			}

			if (callback != null)
				callback();
		}

		protected override void OnWorkObjectReached()
		{
			SetVisibleCharacterModel(false);
			base.OnWorkObjectReached();
		}
		
		protected override void RunToHouse()
		{
			SetVisibleCharacterModel(true);
			base.RunToHouse();
		}
    }
}
