/*
 * End-of-level window. When it starts showing, it picks normal or expert buttons by star count,
 * lays out the earned trophies and saves level data. When fully shown, it logs the star result and
 * reveals the stars one by one. Continue and Restart hide the window, return to the game view and
 * advance or restart the level through LevelDataManager.
 */
using System.Collections;
using UnityEngine;
using elrorel;

namespace TimeManagerEngine
{
	public class FinishPanel : elrorel.wqWindowCustomClip
    {
		#region Fields

		public GameObject buttonGroupNormal;
        public GameObject buttonGroupExpert;
        public GameObject trophiesGroup;
        public GameObject[] stars;
        public AchievementElement[] trophies;

        private float trophiesOffsetX = 75f;
        private Vector3 pos = Vector3.zero;

		private int i;

        private int counter;

		#endregion Fields

		#region Methods

		protected override void OnStartShow()
        {
            Debug.Log("Intersential Start");
            base.OnStartShow();

            // Exactly one group is active: the normal buttons below Player.MAX_STARS, the expert
            // ones at or above it.
            buttonGroupNormal.SetActive((Player.Instance.currStarsAmount < Player.MAX_STARS));
            buttonGroupExpert.SetActive((Player.Instance.currStarsAmount >= Player.MAX_STARS));

            counter = 0;
            // Fills slots in order from the earned achievements and hides the rest. counter ends
            // as the number shown, at most trophies.Length.
            for (i = 0; i < trophies.Length; ++i)
            {
                if (i < wqLocalSingletonBehaviour<AchievementManager>.I.earnedList.Count)
                {
                    trophies[i].Init(wqLocalSingletonBehaviour<AchievementManager>.I.earnedList[i]);
                    trophies[i].gameObject.SetActive(true);
                    counter++;
                }
                else
                {
                    trophies[i].gameObject.SetActive(false);
                }
            }

            pos = trophiesGroup.transform.localPosition;
            int countTrophies = trophies.Count();
            // Shifts the row right by 75 per empty slot: 5 slots with 2 trophies moves it 225.
            // With none or all shown there is no shift.
            if (counter < countTrophies && counter > 0)
            {
                pos.x += (countTrophies - counter) * trophiesOffsetX;
            }

            trophiesGroup.transform.localPosition = pos;
            Player.I.SaveLevelData();
        }

        protected override void OnFinishShow()
        {
            base.OnFinishShow();
            AnalyticsEvents.SendEvent(AnalyticsEvents.m_LevelStars + Player.I.RealLevel + " - " + Player.I.currStarsAmount);
            StartCoroutine(IE_ShowStars());
        }

        public void OnButtonContinue_Click()
        {
            Debug.Log("Intersential Finish");
            elrorel.wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
            elrorel.wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToGame(false);
            elrorel.wqLocalSingletonBehaviour<LevelDataManager>.Instance.NextLevel();
        }

        public void OnButtonRestart_Click()
        {
            AnalyticsEvents.SendEvent(AnalyticsEvents.m_RestartLevel + Player.I.RealLevel);
            elrorel.wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
            elrorel.wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToGame(true);
            elrorel.wqLocalSingletonBehaviour<LevelDataManager>.Instance.RestartLevel();
        }

        private IEnumerator IE_ShowStars()
        {
            // Waits 0.2 seconds before each star, so three stars finish after 0.6 seconds; stars
            // needs at least currStarsAmount entries.
            for (i = 0; i < Player.Instance.currStarsAmount; ++i)
            {
                yield return new WaitForSeconds(0.2f);
                stars[i].SetActive(true);
            }

            yield break;
        }

		#endregion Methods
	}
}
