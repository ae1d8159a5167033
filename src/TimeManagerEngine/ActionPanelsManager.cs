/*
 * Shows one floating warning panel at a time above a map object (no way, no well, sheepfold not
 * restored, or missing resources) and hides it again after a countdown. Each ShowPanel_* entry
 * point first calls HideAll, records the object in currObj, then hands the chosen GameObject to
 * ShowPanel. ShowPanel moves the shared container and starts the timer that Update runs down with
 * the game clock. IsCanShowInfo returns false only for the object last recorded, and HideAll
 * clears that record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elrorel;

namespace TimeManagerEngine
{
	[ExecuteInEditMode]
	public class ActionPanelsManager : wqLocalSingletonBehaviour<ActionPanelsManager>
    {
		#region Fields

		public GameObject sheepFoldNotRestored;

        public GameObject panelsContainer;

        public GameObject noWayPanel;

        public GameObject noWellPanel;

        public GameObject workPanel;

        /// <summary>
        /// ShowPanel_NotEnoughResources picks entry Count - 1 and fills its first Count icon and
        /// text slots, so entry k needs at least k + 1 of each.
        /// </summary>
        public NoResourcesPanel[] noResourcesPanels;

		/// <summary>
		/// Seconds the panels stay up after ShowPanel; copied into currTimeToHide on every show.
		/// </summary>
		private float timeToHide = 1f;

		private float currTimeToHide;

		/// <summary>
		/// Set once the timer has expired and HideAll has run, so Update stops counting down until
		/// the next ShowPanel clears it.
		/// </summary>
		private bool isAllHidden = true;

		private Vector3 pos = Vector3.zero;

		private Vector3 panelOffset = new Vector3(0f, 100f, 0f);

		private BaseObject currObj;

		private List<int> neededResources = new List<int>();

		/// <summary>
		/// Loop counter kept as a field and shared by both loops in ShowPanel_NotEnoughResources.
		/// </summary>
		private int i;

		#endregion Fields

		#region Events

		public event Action noWayPanelShowed_event;

        public event Action<ResourcesAmount> noResourcesPanelShowed_event;

		#endregion Events

		#region Properties

		public Vector3 PanelOffset
        {
            get
            {
                return this.panelOffset;
            }
        }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Reference comparison with the object last passed to a ShowPanel_* method; after HideAll
		/// clears currObj, any non-null object gives true.
		/// </summary>
		public bool IsCanShowInfo(BaseMapObject obj)
        {
            return this.currObj != obj;
        }

		private void Update()
        {
            if (!isAllHidden)
            {
                // Counts down in AppTimer game time: with timeToHide 1 and a step of 0.02 per
                // frame, the panels close after 50 frames.
                currTimeToHide -= wqGlobalSingletonBehaviour<AppTimer>.Instance.gameDTime;

                if (currTimeToHide <= 0)
                {
                    HideAll();
                    isAllHidden = true;
                }
            }
        }

		public void ShowPanel_NoWell(BaseObject obj)
        {
            HideAll();

            currObj = obj;
            ShowPanel(obj, noWellPanel);
        }

        public void Show_SheepfoldNoRestored(BaseObject obj)
        {
            HideAll();

            currObj = obj;
            ShowPanel(obj, sheepFoldNotRestored);
        }

        public void ShowPanel_NoWay(BaseObject obj)
        {
            HideAll();

            currObj = obj;
            ShowPanel(obj, noWayPanel);

            // Raised after the panel is activated, and only when a listener is attached.
            if (noWayPanelShowed_event != null)
            {
                noWayPanelShowed_event();
            }
        }

        public void ShowPanel_NotEnoughResources(BaseObject obj, ResourcesAmount resNeed)
        {
            HideAll();

            currObj = obj;
            neededResources.Clear();

            // Collects every resource index where the player holds less than resNeed. The four
            // unit types go to the front via Insert(0), so among them the highest index ends up
            // first. The other resources keep ascending order at the back.
            for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (Player.Instance.ResourcesHave[i] < resNeed[i])
                {
                    if (i == (int)ResourceType.Res_Worker || i == (int)ResourceType.Res_Fireman || i == (int)ResourceType.Res_Wizard || i == (int)ResourceType.Res_Humorist)
                    {
                        neededResources.Insert(0, i);
                    }
                    else
                    {
                        neededResources.Add(i);
                    }
                }
            }

            // The panel variant is chosen by how many resources are short: with two short,
            // noResourcesPanels[1] is used.
            NoResourcesPanel noResourcesPanel = noResourcesPanels[neededResources.Count - 1];
            for (i = 0; i < neededResources.Count; ++i)
            {
                noResourcesPanel.icon[i].SetIcon((ResourceType)neededResources[i]);
                // Shows the shortfall, not the total: needing 5 while holding 2 gives "3".
                noResourcesPanel.textValue[i].text = (resNeed[neededResources[i]] - Player.Instance.ResourcesHave[neededResources[i]]).ToString();
                noResourcesPanel.textValue[i].Commit();
			}

            // Listeners get the full requirement, and they are notified before the panel is
            // positioned and activated.
            if (noResourcesPanelShowed_event != null)
            {
                noResourcesPanelShowed_event(resNeed);
            }
            ShowPanel(obj, noResourcesPanel.gameObject);
        }

        public void ShowPanel(BaseObject obj, GameObject wnd)
        {
            Vector3 newPos = obj.transform.position;

			// Pulls panels near the screen edges inward. With Screen.width 1920 the threshold is
			// 640 (integer division), so an object at x 700 gets its panel at x 520, and one at
			// -700 gets it at -520.
			if (obj.transform.position.x > Screen.width / 3) 
			{
                newPos.x -= 180f;
			}
			if (obj.transform.position.x < -(Screen.width / 3)) 
			{
                newPos.x += 180f;
			}
            pos = newPos;
            // Lifted by panelOffset (100 on y) and kept at the container's own depth, so only x
            // and y change.
            pos += panelOffset;
            pos.z = this.panelsContainer.transform.position.z;
            
            this.panelsContainer.transform.position = pos;
            // Only wnd is activated; a panel left active by a caller that skipped HideAll stays
            // visible.
            wnd.SetActive(true);

            isAllHidden = false;
            // Restarts the hide timer, so each new show gets the full timeToHide again.
            currTimeToHide = timeToHide;
        }

        /// <summary>
        /// Deactivates the three fixed panels and every no-resources variant and forgets currObj.
        /// The timer flag is left to Update and ShowPanel.
        /// </summary>
        public void HideAll()
        {
            currObj = null;

            sheepFoldNotRestored.gameObject.SetActive(false);
            noWayPanel.SetActive(false);
            noWellPanel.SetActive(false);

            foreach (NoResourcesPanel noResourcesPanel in noResourcesPanels)
            {
                noResourcesPanel.gameObject.SetActive(false);
            }
        }

		#endregion Methods
	}
}
