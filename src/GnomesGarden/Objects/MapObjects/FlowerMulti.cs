/*
 * Upgradable map object that adds nothing to upgrading and, at its top grade, only notifies the
 * task manager, with no achievement.
 */
using UnityEngine;
using TimeManagerEngine;

namespace GnomesGarden.Objects.MapObjects {
    public sealed class FlowerMulti : HighGradableObject {

        public override void Upgrade() {
            base.Upgrade();
        }

        protected override void HighStateReached() {
            wqLocalSingletonBehaviour<TaskManager>.I.OnflowerMulti();
        }
    }
}
