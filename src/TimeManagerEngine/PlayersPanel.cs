/*
 * Profile list window. When shown, it fills the label slots from Player.Ids, outlines the selected
 * profile, and enables New and Delete according to the profile count. Clicking a label selects
 * that profile, OK saves and closes the window, and Delete asks through the shared ConfirmPanel
 * before removing the selected profile and refreshing the list.
 */
using System.Collections.Generic;
using GnomesGarden.GUI;
using UnityEngine;

namespace TimeManagerEngine
{
    public class PlayersPanel : wqWindowCustomClip
    {
        public List<tk2dTextMesh> playersElements;
        public List<GameObject> elementsBorders;

        [SerializeField] private tk2dSpriteButton buttonNew;

        [SerializeField] private tk2dSpriteButton buttonDelete;

        /// <summary>
        /// Built in Start from playersElements so that a clicked tk2dUIItem can be traced back to
        /// its label; each element needs its own tk2dUIItem, or Add throws.
        /// </summary>
        Dictionary<tk2dUIItem, tk2dTextMesh> cachedPlayerLabels;
        
        private void Start()
        {
            cachedPlayerLabels = new Dictionary<tk2dUIItem, tk2dTextMesh>();
            foreach (var element in playersElements)
            {
                cachedPlayerLabels.Add(element.GetComponent<tk2dUIItem>(), element);
            }
        }

        protected override void OnStartShow()
        {
            base.OnStartShow();
            UpdateList();
            UpdateButtons();
        }

        void UpdateList()
        {
            int i = 0;
            // Every slot is hidden first, so slots left over from a longer list, for example after
            // a deletion, do not stay visible.
            for (i = 0; i < playersElements.Count; i++)
            {
                playersElements[i].gameObject.SetActive(false);
            }

            i = 0;
            foreach (string id in Player.Instance.Ids)
            {
                if (i < Player.Instance.Ids.Count)
                {
                    playersElements[i].gameObject.SetActive(true);
                    playersElements[i].text = id;
                    // Only the slot whose text equals SelectedId gets its border.
                    elementsBorders[i].SetActive(playersElements[i].text.Equals(Player.Instance.SelectedId));
                }
                else
                {
                    playersElements[i].gameObject.SetActive(false);
                }
                i++;
            }
        }

        void UpdateButtons()
        {
            // New is disabled at MAX_IDS profiles and Delete at one profile or fewer, so the last
            // profile cannot be removed from this panel.
            if (Player.Instance.Ids.Count >= Player.MAX_IDS)
            {
                buttonNew.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
            }
            else
            {
                buttonNew.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
            }
            
            if (Player.Instance.Ids.Count <= 1)
            {
                buttonDelete.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
            }
            else
            {
                buttonDelete.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
            }
        }
        
        public void OnPlayerElement_Clicked(tk2dUIItem item)
        {
            // Clicking the profile that is already selected does nothing; otherwise that profile
            // is selected by its label text and the borders are redrawn.
            if (Player.Instance.SelectedId.Equals(cachedPlayerLabels[item].text))
            {
                return;
            }
            Player.I.SelectPlayer(cachedPlayerLabels[item].text);
            UpdateList();
        }

        public void OnButtonOk_Clicked()
        {
            Player.Instance.Save();
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.HideWnd(this);
        }

        public void OnButtonCreate_Clicked()
        {
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("NewPlayerPanel");
        }

        public void OnButtonDelete_Clicked()
        {
            // Matches the rule in UpdateButtons: when only one profile remains, nothing is
            // deleted.
            if (Player.Instance.Ids.Count == 1)
            {
                return;
            }

            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_delete_player");
            // The selected id is formatted into the localized template, so the prompt names the
            // profile that is currently selected.
            GUIPanelsParams.confirmBody = string.Format(LocalizationManager.GetLocalizedString("profiles_dlg_delete_confirm"),
                Player.Instance.SelectedId);
            GUIPanelsParams.OnConfirmYes = OnDeleteConfirm_Yes;
            GUIPanelsParams.OnConfirmNo = OnDeleteConfirm_No;

            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("ConfirmPanel");
        }

        public void OnDeleteConfirm_Yes()
        {
            // The panel is switched back first, then the list and buttons are rebuilt from the
            // updated Ids.
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("PlayersPanel");
            Player.I.DeletePlayer();
            UpdateList();
            UpdateButtons();
        }

        public void OnDeleteConfirm_No()
        {
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("PlayersPanel");
        }
    }
}
