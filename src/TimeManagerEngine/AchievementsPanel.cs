/*
 * Achievements window that hides the shared AchievementDescription popup when it starts showing
 * and again when OK closes it, so no description is left on screen.
 */
using GnomesGarden.GUI;
using UnityEngine;

namespace TimeManagerEngine
{
    public class AchievementsPanel : wqWindowCustomClip
    {
        protected override void OnStartShow()
        {
            base.OnStartShow();
            wqLocalSingletonBehaviour<AchievementDescription>.Instance.Hide();
        }

        public void OnButtonOk_Clicked()
        {
            wqLocalSingletonBehaviour<AchievementDescription>.Instance.Hide();
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.HideWnd(this);
        }
    }
}
