/*
 * Pops up an achievement banner. Show plays a sound, sets the trophy icon and runs a coroutine
 * that plays the show animation and holds two seconds. It then waits while the achievement
 * description panel is open, plays the hide animation and pauses half a second. IsAnimate stays
 * true for that whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class GameAchievementPanel : MonoBehaviour
    {
		#region Fields

		public AchievementElement trophieIcon;

        public Animation anim;

		private bool isAnimate;

		#endregion Fields

		#region Properties

		public bool IsAnimate
        {
            get
            {
                return this.isAnimate;
            }
        }

		#endregion Properties

		#region Methods

		public void Show(AchievementType type)
        {
            elrorel.wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_achievement_earn, 0, 1);

            trophieIcon.Init(type);

            StartCoroutine(IE_Showing());
        }

        private IEnumerator IE_Showing()
        {
            isAnimate = true;

            anim.Play("game_achievement_show");

            while (anim.isPlaying)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(2);

            // The hide is delayed for as long as the description panel stays active.
            while (elrorel.wqLocalSingletonBehaviour<AchievementDescription>.I.panel.activeSelf)
            {
                yield return 0;
            }

            anim.Play("game_achievement_hide");

            while (anim.isPlaying)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(0.5f);

            isAnimate = false;
        }

		#endregion Methods
	}
}
