/*
 * A market building that trades one resource amount for another. Init decodes each side from one
 * packed value and sets the icons and labels. ShowInfoPanel colours each label by whether the
 * player holds enough, and the lights blink on random timers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	/// <summary>
	/// Pairs a sprite collection with a world id; serializable so it can be edited in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class WorldSprite{
		public tk2dSpriteCollectionData collection;
		public int worldId;
	}
	
	public class Hall : BaseBuilding
	{
		/// <summary>
		/// Bounds of the random delay between two toggles of one light.
		/// </summary>
		private const float MinTimeToToggleLight = 5;
    	private const float MaxTimeToToggleLight = 15;

		public tk2dTextMesh lbl_title = null;

		public GameIconView icon_from = null;
		public tk2dTextMesh lbl_from = null;
		public GameIconView icon_to = null;
		public tk2dTextMesh lbl_to = null;

		public ResourcesAmount res_from;
		public ResourcesAmount res_to;

		public ResourceType type_from;
		public ResourceType type_to;

		public GameObject tradePanel;

        public Color enoughColor, notEnoughColor;

		public List<GameObject> lights;

		public override void Init (ObjectType objType)
		{
			base.Init (objType);

			// Each light starts on or off with even odds, so the lights do not blink in step.
			lights.ForEach(a => {
				ToggleLight(a, UnityEngine.Random.value < 0.5f);
			});

			// Packed as type * 1000 + amount, so 3025 gives type 3 and amount 25; amounts are
			// limited to 0–999.
			type_from = (ResourceType)(additionalInfo_1 / 1000);
			int amountFrom = additionalInfo_1 % 1000;
			type_to = (ResourceType)(additionalInfo_2 / 1000);
			int amountTo = additionalInfo_2 % 1000;

			lbl_title.text = LocalizationManager.GetLocalizedString("game_hnt_market");
			lbl_title.Commit();

			icon_from.SetIcon(type_from);
			lbl_from.text = amountFrom.ToString();
			lbl_from.Commit();
			res_from = new ResourcesAmount();
			res_from[type_from] = amountFrom;

			icon_to.SetIcon(type_to);
			lbl_to.text = amountTo.ToString();
			lbl_to.Commit();
			res_to = new ResourcesAmount();
			res_to[type_to] = amountTo;
		}
		
		/// <summary>
		/// Sets the light and schedules the opposite state after 5–15, so each light keeps
		/// flipping. The chain stops once the light is destroyed, because Unity's == null check is
		/// true then.
		/// </summary>
		private void ToggleLight(GameObject light, bool isEnabled)
		{
			if (light == null) return;
			
			light.SetActive(isEnabled);
			
			Schedule.Action(
            () => ToggleLight(light, !isEnabled),
            UnityEngine.Random.Range(MinTimeToToggleLight, MaxTimeToToggleLight),
            true);
		}

        public void ShowInfoPanel()
        {
            // Both sides are checked against what the player holds, including the side the player
            // would receive.
            if (Player.I.ResourcesHave[type_from] >= res_from[type_from])
                lbl_from.color = enoughColor;
            else
                lbl_from.color = notEnoughColor;


            if (Player.I.ResourcesHave[type_to] >= res_to[type_to])
                lbl_to.color = enoughColor;
            else
                lbl_to.color = notEnoughColor;

            tradePanel.SetActive(true);
        }

        public void HideInfoPanel()
        {
            tradePanel.SetActive(false);
        }
    }
}
