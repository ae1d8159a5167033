/*
 * Shows a panel with a localized title and, optionally, what something needs and what it gives, as
 * resource icons and amounts. The five- and six-argument Show calls store their arguments and fill
 * the give row with the first positive resource. They list needed resources, coloured by whether
 * the player has enough, and position the title and groups for whichever rows are visible. They
 * subscribe UpdatePanel to the player's resource-change event once, so colours refresh while the
 * panel is up; Hide removes that subscription.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class InfoPanel : MonoBehaviour 
	{
		public tk2dTextMesh textTitle;
    
		public tk2dTextMesh textNeed;
		public tk2dTextMesh textGive;
		public GameObject needGroup;
		public GameObject giveGroup;
		public GameIconView[] needIcons;
		public tk2dTextMesh[] needValues;

		public GameIconView giveIcons;
		public tk2dTextMesh giveValues;

		public Color enoughColor;
		public Color notEnoughColor;

		/// <summary>
		/// Ordered indexes of needed resources; the list is reused across calls, so it is cleared
		/// each time.
		/// </summary>
		List<int> resIndexes = new List<int>();
		int counter;
		int i;
		string titleLabel;
		string needLabel;
		string giveLabel;
		ResourcesAmount need;
		ResourcesAmount give;
		/// <summary>
		/// Kept with the labels and amounts so UpdatePanel can replay the last full Show.
		/// </summary>
		int rewardMultiplier = 1;
		Vector3 textPos = Vector3.zero;
		/// <summary>
		/// Prevents UpdatePanel from being added to the event more than once across repeated Show
		/// calls.
		/// </summary>
		bool resourcesChangedEventHandlerAssigned = false;
		
		
		/// <summary>
		/// Sets only the title. The need and give groups keep the visibility the last full Show
		/// gave them, and no refresh handler is added.
		/// </summary>
		public void Show(string titleLabel)
		{
			this.titleLabel = titleLabel;
			textTitle.text = LocalizationManager.GetLocalizedString(titleLabel);
			textTitle.Commit();

			gameObject.SetActive(true);
		}
    
		public void Show(string titleLabel, string needLabel, string giveLabel, ResourcesAmount need, ResourcesAmount give)
		{
			this.titleLabel = titleLabel;
			this.needLabel = needLabel;
			this.giveLabel = giveLabel;
			this.need = need;
			this.give = give;
			// Resets the multiplier, so a refresh after this overload shows the plain reward.
			this.rewardMultiplier = 1;

			textTitle.text = LocalizationManager.GetLocalizedString(titleLabel);
			textTitle.Commit();

			textNeed.text = LocalizationManager.GetLocalizedString(needLabel);
			textNeed.Commit();

			textGive.text = LocalizationManager.GetLocalizedString(giveLabel);
			textGive.Commit();

			counter = 0;

			// The break keeps only the first resource with a positive amount, so counter ends at 0
			// or 1.
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; ++i)
			{
				if (give[i] > 0)
				{
					counter++;
					giveIcons.SetIcon((ResourceType)i);
					giveValues.text = give[i].ToString();
					giveValues.Commit();
					break;
				}
			}

			if (counter == 0)
				giveGroup.SetActive(false);
			else
				giveGroup.SetActive(true);

			resIndexes.Clear();

			for (i = 0; i < (int)ResourceType.Res_MaxIndex; ++i)
				if (need[i] > 0){
					// Worker, fireman and wizard go to the front. Each Insert(0) pushes earlier
					// ones back, so among those three a higher index comes first, while the others
					// keep ascending order.
					if (i == (int)ResourceType.Res_Worker || i == (int)ResourceType.Res_Fireman || i == (int)ResourceType.Res_Wizard){
						resIndexes.Insert(0, i);
					}
					else{
						resIndexes.Add(i);
					}
				}
			
			if (resIndexes.Count > 0)
			{
				for (i = 0; i < resIndexes.Count; ++i)
				{
					// needIcons and needValues need at least as many entries as there are needed
					// resources.
					needIcons[i].SetIcon((ResourceType)resIndexes[i]);
					needValues[i].text = need[resIndexes[i]].ToString();
					needValues[i].Commit();
					
					// Compares the need with the player's current amount; an equal amount counts
					// as enough.
					if (need[resIndexes[i]] <= Player.I.ResourcesHave[resIndexes[i]])
						needValues[i].color = enoughColor;
					else
						needValues[i].color = notEnoughColor;
				}

				needGroup.SetActive(true);
			}
			else{
				needGroup.SetActive(false);
			}

			// The title sits at y 6 when both groups are hidden and at 46 otherwise. Needs go to
			// 0; gives go to 0 when alone or -48 when below the needs.
			if (!needGroup.activeSelf && !giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 6;
				textTitle.transform.localPosition = textPos;
			}
			else if (needGroup.activeSelf && !giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;

				textPos = needGroup.transform.localPosition;
				textPos.y = 0;
				needGroup.transform.localPosition = textPos;
				
			}
			else if (!needGroup.activeSelf && giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;
			
				textPos = giveGroup.transform.localPosition;
				textPos.y = 0;
				giveGroup.transform.localPosition = textPos;
			}
			else{
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;
				
				textPos = needGroup.transform.localPosition;
				textPos.y = 0;
				needGroup.transform.localPosition = textPos;
				
				textPos = giveGroup.transform.localPosition;
				textPos.y = -48;
				giveGroup.transform.localPosition = textPos;
			}
		    
			
			gameObject.SetActive(true);

			if (!resourcesChangedEventHandlerAssigned){
				Player.I.event_resourcesAmountChanged += UpdatePanel;
				resourcesChangedEventHandlerAssigned = true;
			}
		}

		public void Show(string titleLabel, string needLabel, string giveLabel, ResourcesAmount need, ResourcesAmount give, int rewardMultiplier)
		{
			this.titleLabel = titleLabel;
			this.needLabel = needLabel;
			this.giveLabel = giveLabel;
			this.need = need;
			this.give = give;
			this.rewardMultiplier = rewardMultiplier;
            
			textTitle.text = LocalizationManager.GetLocalizedString(titleLabel);
			textTitle.Commit();
            
			textNeed.text = LocalizationManager.GetLocalizedString(needLabel);
			textNeed.Commit();
            
			textGive.text = LocalizationManager.GetLocalizedString(giveLabel);
			textGive.Commit();
            
			counter = 0;
            
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; ++i)
			{
				if (give[i] > 0)
				{
					counter++;
					giveIcons.SetIcon((ResourceType)i);
					// The reward shown is amount times multiplier, so 5 with multiplier 3 shows
					// 15.
					giveValues.text = (give[i] * rewardMultiplier).ToString();
					giveValues.Commit();
					break;
				}
			}
            
			if (counter == 0)
				giveGroup.SetActive(false);
			else
				giveGroup.SetActive(true);
            
			resIndexes.Clear();
            
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; ++i){
				if (need[i] > 0){
					if (i == (int)ResourceType.Res_Worker || i == (int)ResourceType.Res_Fireman || i == (int)ResourceType.Res_Wizard){
						resIndexes.Insert(0, i);
					}
					else{
						resIndexes.Add(i);
					}
				}
			}

			if (resIndexes.Count > 0)
			{
				for (i = 0; i < resIndexes.Count; ++i)
				{
					needIcons[i].SetIcon((ResourceType)resIndexes[i]);
					needValues[i].text = need[resIndexes[i]].ToString();
					needValues[i].Commit();
					
					if (need[resIndexes[i]] <= Player.I.ResourcesHave[resIndexes[i]])
						needValues[i].color = enoughColor;
					else
						needValues[i].color = notEnoughColor;
				}
                
				needGroup.SetActive(true);
			}
			else{
				needGroup.SetActive(false);
			}
            
			if (!needGroup.activeSelf && !giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 6;
				textTitle.transform.localPosition = textPos;
			}
			else if (needGroup.activeSelf && !giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;
				
				textPos = needGroup.transform.localPosition;
				textPos.y = 0;
				needGroup.transform.localPosition = textPos;
				
			}
			else if (!needGroup.activeSelf && giveGroup.activeSelf){
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;
				
				textPos = giveGroup.transform.localPosition;
				textPos.y = 0;
				giveGroup.transform.localPosition = textPos;
			}
			else{
				textPos = textTitle.transform.localPosition;
				textPos.y = 46;
				textTitle.transform.localPosition = textPos;
				
				textPos = needGroup.transform.localPosition;
				textPos.y = 0;
				needGroup.transform.localPosition = textPos;
				
				textPos = giveGroup.transform.localPosition;
				textPos.y = -48;
				giveGroup.transform.localPosition = textPos;
			}
	    
            
			gameObject.SetActive(true);

			// Subscribed only on the first Show after construction or Hide, so repeated refreshes
			// do not stack handlers.
			if (!resourcesChangedEventHandlerAssigned){
				Player.I.event_resourcesAmountChanged += UpdatePanel;
				resourcesChangedEventHandlerAssigned = true;
			}
		}

		public void Hide()
		{
			// Unsubscribes before hiding, so a hidden panel is no longer rebuilt on resource
			// changes.
			if (resourcesChangedEventHandlerAssigned){
				Player.I.event_resourcesAmountChanged -= UpdatePanel;
				resourcesChangedEventHandlerAssigned = false;
			}
			gameObject.SetActive(false);
		}

		void UpdatePanel(ResourcesAmount ra = null)
		{
			// The event argument is ignored. The panel is rebuilt from the stored fields, which
			// re-reads ResourcesHave for the colours.
			Show(titleLabel, needLabel, giveLabel, need, give, rewardMultiplier);
		}

	}
}
