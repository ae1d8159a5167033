/*
 * Upgradable map object that switches off its child particle effects after its first upgrade and,
 * at its top grade, notifies the task manager and may award the Architect achievement.
 */
using UnityEngine;
using TimeManagerEngine;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class FinalStatue : HighGradableObject {

        public override void Upgrade( ) {
            base.Upgrade();

            // Only the first upgrade reaches step 1, so the particles are switched off once.
            if (CurrentStep == 1)
            {
                GetComponentsInChildren<ParticleSystem>().ToList().ForEach(p => p.gameObject.SetActive(false));
            }
        }

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.Instance.OnFinalStatueGrade();
            if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
                wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.Architect);
            }
        }
    }
}
