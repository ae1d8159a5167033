/*
 * Upgradable map object with no extra upgrade behaviour; at its top grade it notifies the task
 * manager and, if the achievement manager is initialised, awards SeaWolf.
 */
using UnityEngine;
using TimeManagerEngine;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class GrandmaHouse : HighGradableObject {

        public override void Upgrade() {
            base.Upgrade();
        }

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.I.OnGrandmaHighGrade();
            if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
                wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.SeaWolf);
            }
        }
    }
}
