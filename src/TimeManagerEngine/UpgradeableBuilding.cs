/*
 * Shows an upgrade marker on a building whose available action is an upgrade. The marker's sprite
 * tracks whether the player's resources can pay for that upgrade. The listener is added only in
 * that case and is removed when the object is destroyed.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class UpgradeableBuilding : MonoBehaviour
    {
        [SerializeField] tk2dSprite upgradeableIcon;
        BaseBuilding curBuilding;

        void Start()
        {
            curBuilding = GetComponent<BaseBuilding>();
            if (curBuilding == null)
            {
                return;
            }

            if (GameLogicManager.I.GetAvailableAction(curBuilding, true) == ActionType.Act_Obj_Upgrade)
            {
                upgradeableIcon.gameObject.SetActive(true);

                Player.I.event_resourcesAmountChanged += UpdateIcon;
                UpdateIcon(Player.I.ResourcesHave);
            }
            else
            {
                upgradeableIcon.gameObject.SetActive(false);
            }
        }

        void UpdateIcon(ResourcesAmount amount)
        {
            // The amount argument is ignored; affordability is checked again through
            // GameLogicManager.
            upgradeableIcon.SetSprite(GameLogicManager.I.CheckIfActionCanBeDone(ActionType.Act_Obj_Upgrade, curBuilding) ? "building_enough_resources_to_upgrade" : "building_not_enough_resources_to_upgrade");
        }

        private void OnDestroy()
        {
            // Removing a handler that was never added has no effect, so buildings that never
            // subscribed take this path without harm.
            if (Player.I != null)
            {
                Player.I.event_resourcesAmountChanged -= UpdateIcon;
            }
        }
    }
}
