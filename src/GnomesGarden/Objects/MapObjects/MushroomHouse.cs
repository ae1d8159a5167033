/*
 * Upgradable map object that switches off its child particle effects after its first upgrade and
 * notifies the task manager at its top grade, without any achievement.
 */
using UnityEngine;
using TimeManagerEngine;
using System.Linq;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class MushroomHouse : HighGradableObject {

        public override void Upgrade() {
            base.Upgrade();
            if (CurrentStep == 1)
            {
                GetComponentsInChildren<ParticleSystem>().ToList().ForEach(p => p.gameObject.SetActive(false));
            }
        }

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.Instance.OnMushroomHighGrade();
        }
    }
}
