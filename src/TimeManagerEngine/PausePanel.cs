/*
 * Handles the pause window's buttons. Continue closes the window and sets game time scale back to
 * 1. Restart, map and menu store a localized title and body and a pair of Yes/No callbacks in the
 * static GUIPanelsParams, then switch to ConfirmPanel. Answering No switches back to this panel,
 * and Yes runs the matching action.
 */
namespace TimeManagerEngine
{
    public class PausePanel : wqWindowCustomClip
    {
        public void OnButtonContinue_Click()
        {
            wqLocalSingletonBehaviour<wqSingleWindowManager>
                .Instance.wndManager.HideWnd(this, true, false);
            // Setting gameTimeScale to 1 resumes game time; no earlier scale other than 1 is
            // restored.
            wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1;
        }

        public void OnButtonRestart_Click()
        {
            // All four shared fields are overwritten on each setup, so callbacks left by an
            // earlier dialog cannot fire.
            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_restart");
            GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_restart");
            GUIPanelsParams.OnConfirmYes = OnRestartConfirmYes_Clicked;
            GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;

            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.ChangeWndTo("ConfirmPanel", true, true, true);
        }

        public void OnButtonSettings_Clicked()
        {
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.ChangeWndTo("SettingsPanel", true, true, true);
        }

        public void OnButtonMap_Clicked()
        {
            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_map");
            GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_map");
            GUIPanelsParams.OnConfirmYes = OnMapConfirmYes_Clicked;
            GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;

            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.ChangeWndTo("ConfirmPanel", true, true, true);
        }

        public void OnButtonMenu_Clicked()
        {
            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_menu");
            GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_menu");
            GUIPanelsParams.OnConfirmYes = OnMenupConfirmYes_Clicked;
            GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;

            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.ChangeWndTo("ConfirmPanel", true, true, true);
        }

        public void OnRestartConfirmYes_Clicked()
        {
            // The analytics event name is m_RestartLevel with the level number appended.
            AnalyticsEvents.SendEvent(AnalyticsEvents.m_RestartLevel + Player.I.RealLevel);

            wqLocalSingletonBehaviour<LevelDataManager>.Instance.RestartLevel();
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToGame(true);
        }

        public void OnMapConfirmYes_Clicked()
        {
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
            // Levels at or above CE_LEVEL_MAP go to the extra meta map, and the return keeps the
            // normal map from opening as well.
            if (Player.Instance.RealLevel >= GameLogicManager.CE_LEVEL_MAP)
            {
                wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToMetaMapExtra();
                return;
            }
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToMetaMap();
        }

        public void OnMenupConfirmYes_Clicked()
        {
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.MoveToMainMenu();
        }

        public void OnConfirmNo_Clicked()
        {
            // Returns to the pause window and leaves the time scale unchanged.
            wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.ChangeWndTo("PausePanel", true, true, true);
        }
    }
}
