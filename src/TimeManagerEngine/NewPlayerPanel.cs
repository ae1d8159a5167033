/*
 * Window for naming a new profile. It checks the trimmed name and adds the profile through Player,
 * and it reports empty or duplicate names through the shared MessagePanel, whose OK button reopens
 * this window. When no profile exists yet, Cancel is disabled and a successful OK simply closes
 * the window instead of going on to PlayersPanel.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	
	public class NewPlayerPanel : wqWindowCustomClip
	{
        [SerializeField]
        private tk2dSpriteButton cancelButton;
        [SerializeField]
        private tk2dUITextInput nameInput;

        bool isFirstLaunch = false;


        protected override void Awake()
        {
            base.Awake();

            // The placeholder text shown while the field is empty is localized once, when the
            // window object wakes.
            nameInput.emptyDisplayText = LocalizationManager.GetLocalizedString("profiles_dlg_type_here");
        }

		
		protected override void OnStartShow()
		{
            nameInput.Text = "";

            // Having no profiles counts as a first launch, which decides where a successful OK
            // leads afterwards.
            if (Player.Instance.Ids.Count <= 0)
            {
                cancelButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
                isFirstLaunch = true;
            }
            else
            {
                cancelButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                isFirstLaunch = false;
            }
			base.OnStartShow();
		}
		
		public void OnButtonOk_Clicked()
		{
            // Because of Trim, an all-blank name such as "   " is treated as empty, and a name
            // that differs from an existing one only by outer spaces counts as a duplicate.
            string newName = nameInput.Text.Trim();

            if (!string.IsNullOrEmpty(newName))
            {
                if (Player.Instance.Ids.Contains(newName))
                {
                    GUIPanelsParams.messageTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_error");
                    GUIPanelsParams.messageBody = LocalizationManager.GetLocalizedString("profiles_dlg_exist");
                    // The message text and the OK callback are passed through the static
                    // GUIPanelsParams, so they must be set before switching to MessagePanel.
                    GUIPanelsParams.OnMessageOk = OnMessageOk_Clicked;

                    wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.ChangeWndTo("MessagePanel");
                    return;
                }
                else
                {
                    Player.I.AddPlayer(newName);
                }
            }
            else
            {
                GUIPanelsParams.messageTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_error");
                GUIPanelsParams.messageBody = LocalizationManager.GetLocalizedString("profiles_dlg_name_empty");
                GUIPanelsParams.OnMessageOk = OnMessageOk_Clicked;

                wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.ChangeWndTo("MessagePanel");
                return;
            }
            if (isFirstLaunch)
            {
                wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.HideWnd(this);
                isFirstLaunch = false;
            }
            else
            {
                wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.ChangeWndTo("PlayersPanel");
            }
               
		}
		
		public void OnButtonCancel_Clicked()
		{
			wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.ChangeWndTo("PlayersPanel");
		} 
		
		public void OnMessageOk_Clicked()
		{
			wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.ChangeWndTo("NewPlayerPanel");
		} 
		
	}
}
