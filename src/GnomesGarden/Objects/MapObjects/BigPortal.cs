/*
 * Upgradable map object whose top grade notifies the task manager and, if the achievement manager
 * is initialised, awards the Festival achievement.
 */
using UnityEngine;
using TimeManagerEngine;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class BigPortal : HighGradableObject {

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.I.OnBigPortalHighGrade();
            if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
                wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.Festival);
            }
        }
    }
}
