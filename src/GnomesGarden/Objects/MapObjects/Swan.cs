/*
 * Upgradable swan object that counts each upgrade in the task manager's currentSwan and hides its
 * child particles after the first upgrade. At its top grade it notifies the task manager and may
 * award Festival.
 */
using UnityEngine;
using TimeManagerEngine;
using System.Linq;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class Swan : HighGradableObject {

        public override void Upgrade() {
            base.Upgrade();
            // When initialised as Obj_swan, the base upgrade has already raised the task manager's
            // CurrentStep, so both counters move together.
            wqLocalSingletonBehaviour<TaskManager>.I.currentSwan++;

            if (CurrentStep == 1)
            {
                GetComponentsInChildren<ParticleSystem>().ToList().ForEach(p => p.gameObject.SetActive(false));
            }
        }

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.I.OnSwanGrade();
            if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
                wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.Festival);
            }
        }
    }
}
