/*
 * Base for map buildings that advance through numbered visual grades. It keeps the current grade
 * in additionalInfo_1 and the top grade in additionalInfo_2. Init restores the saved grade's
 * sprite. Each Upgrade call raises the grade by one and swaps the sprite to the matching state
 * name. On the step that reaches the top grade, Upgrade calls the subclass hook HighStateReached.
 * Subclasses extend Upgrade after calling the base and use the hook for task and achievement
 * notifications.
 */
using UnityEngine;
using TimeManagerEngine;
using System.Linq;
using System;

namespace GnomesGarden.Objects.MapObjects {
    public abstract class HighGradableObject : BaseBuilding {
        private const string STATE_ATTRIBUTE = "_state_";

        public bool HighestState { get { return CurrentStep >= additionalInfo_2; } }
        public int CurrentStep {
            get {
                return additionalInfo_1;
            }
            private set {
                additionalInfo_1 = value;
            }
        }

        private bool isUpgradeCurrentState;
        private bool isSwan;
        private bool isSnow;


        public override void Init(ObjectType objType) {
            base.Init(objType);

            if (objType == ObjectType.Obj_swan)
                isSwan = true;
            if (objType == ObjectType.Obj_snow)
                isSnow = true;

            // Objects of these types also raise the task manager's shared CurrentStep counter on
            // every upgrade.
            switch (objType) {
                case ObjectType.Obj_final_house:
                case ObjectType.Obj_final_statue:
                case ObjectType.Obj_big_portal:
                case ObjectType.Obj_grandma_house:
                case ObjectType.Obj_mushroom_house:
                case ObjectType.Obj_shop:
                case ObjectType.Obj_swan:
                    isUpgradeCurrentState = true;
                    break;
                default: break;
            }

            this.CurrentStep = this.additionalInfo_1;
            // A saved grade above zero gets the state sprite at once, named base sprite name plus
            // _state_ plus the step.
            if (CurrentStep > 0) {
                this.spriteObject.SetSprite(objectsAtlas, string.Format("{0}{1}{2}", this.spriteObject.CurrentSprite.name, STATE_ATTRIBUTE, this.CurrentStep));
            }
            spriteObject.ForceCreateCollider();
        }

        public virtual void Upgrade() {
            // At or past the top grade an upgrade does nothing, so HighStateReached fires only
            // once.
            if (HighestState) {
                return;
            }
            if (isUpgradeCurrentState) {
                wqLocalSingletonBehaviour<TaskManager>.I.CurrentStep++;
            }
            this.CurrentStep++;
            // The first upgrade from a base sprite appends the state suffix, and later upgrades
            // rewrite the trailing digit.
            if (!this.spriteObject.CurrentSprite.name.Contains(STATE_ATTRIBUTE)) {
                this.spriteObject.SetSprite(objectsAtlas, string.Format("{0}{1}{2}", this.spriteObject.CurrentSprite.name, STATE_ATTRIBUTE, this.CurrentStep));
            } else {
                // Example: at step 2 the name house_state_1 ends in 1, which is replaced by 2,
                // giving house_state_2.
                this.spriteObject.SetSprite(objectsAtlas, this.spriteObject.CurrentSprite.name.Replace(spriteObject.CurrentSprite.name.Last().ToString(), CurrentStep.ToString()));
            }
            spriteObject.ForceCreateCollider();

            if (HighestState) {
                HighStateReached();
            }
        }

        protected abstract void HighStateReached();
    }

}
