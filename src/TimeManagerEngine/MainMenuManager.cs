/*
 * Drives the main menu scene. On start it hides buttons that the platform or project settings rule
 * out, plays the menu music and fades in from black, then makes sure a player profile exists. Menu
 * buttons open named windows through windowManager and hide the extra window. Quitting goes
 * through the shared confirm panel using GUIPanelsParams callbacks, and MoveToMap fades out,
 * chooses the next scene from the player's progress and loads the Loader scene.
 */
using GnomesGarden.GUI;
using UnityEngine;

namespace TimeManagerEngine
{
    public class MainMenuManager : wqLocalSingletonBehaviour<MainMenuManager>
    {
        public wqWindowManager windowManager;

        [SerializeField] private Animation bottomPanelAnim;
        [SerializeField] private tk2dSprite shadowScene;
        [SerializeField] private GameObject exitButton;
        [SerializeField] private GameObject trophyButton;
        [SerializeField] private GameObject welcomeLabel;
        [SerializeField] private GameObject profilesButton;
        [SerializeField] private GameObject gameNameText;
        [SerializeField] private GameObject extraButton;
        [SerializeField] private BaseViewer extraWindow;
        [SerializeField] private LevelHit strategyGuid;

        protected override void Awake()
        {
            base.Awake();

            // The extra button is set active every time this object wakes, whatever state the
            // scene saved it in.
            extraButton.SetActive(true);
        }

        private void Start()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                exitButton.SetActive(false);
            }

            StartCoroutine(FadeIn());
            wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_main_menu);

            if (!wqGlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled)
            {
                trophyButton.SetActive(false);
            }

            // gameNameText is optional; when it is assigned, its visibility follows
            // ProjectSettings.showLocalizedGameName.
            if (gameNameText != null)
            {
                gameNameText.SetActive(wqGlobalSingletonBehaviour<ProjectSettings>.I.showLocalizedGameName);
            }
        }


        public void OpenPlayerPanel()
        {
            windowManager.ShowWnd("PlayersPanel");
            extraWindow.Hide();
        }
        
        public void OpenAchievementsPanel()
        {
            windowManager.ShowWnd("AchievementsPanel");
            extraWindow.Hide();
        }

        public void OpenSettingsPanel()
        {
            windowManager.ShowWnd("SettingsPanel");
            extraWindow.Hide();
        }

        public void OpenStrategyGuidePanel()
        {
            strategyGuid.ShowMenu();
            extraWindow.Hide();
        }

        public void CloseStrategyGuidePanel()
        {
            // Closing the guide brings back the extra window that OpenStrategyGuidePanel hid.
            strategyGuid.OnButtonCloseClick();
            extraWindow.Show();
        }

        public void MoveToMap()
        {
            windowManager.HideAll();
            // All windows are hidden first, so none is left above the darkening shadow.
            StartCoroutine(FadeOut(0));
        }

        public void OnButtonQuit_Click()
        {
            // The confirm panel takes its title, body and both callbacks from the static
            // GUIPanelsParams, so all four must be set before switching to it.
            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("title_txt_exit_header");
            GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("title_dlg_exit_confirm");
            GUIPanelsParams.OnConfirmYes = OnQuitConfirmYes_Clicked;
            GUIPanelsParams.OnConfirmNo = OnQuitConfirmNo_Clicked;

            windowManager.ChangeWndTo("ConfirmPanel");
        }

        private void OnQuitConfirmYes_Clicked()
        {
            windowManager.HideWnd("ConfirmPanel");
            Player.Instance.Save();
            Application.Quit();
        }

        private void OnQuitConfirmNo_Clicked()
        {
            windowManager.HideWnd("ConfirmPanel");
        }

        private System.Collections.IEnumerator FadeIn()
        {
            // Starts fully opaque and lowers alpha by 1.5 per second, so the fade-in takes about
            // 0.67 s at any frame rate; the shadow object is deactivated once alpha reaches 0.
            Color col = new Color(0f, 0f, 0f, 1f);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);

            bottomPanelAnim.Play("bottom_panel_show");

            while (col.a > 0f)
            {
                shadowScene.color = col;
                col.a = Mathf.Max(0f, col.a - 1.5f*Time.deltaTime);
                yield return 0;
            }
            shadowScene.gameObject.SetActive(false);

            // With no profile selected, mobile platforms create one named "Player" automatically,
            // while other platforms open NewPlayerPanel to ask for a name.
            if (string.IsNullOrEmpty(Player.Instance.SelectedId))
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Player.I.AddPlayer("Player");
                }
                else
                {
                    windowManager.ShowWnd("NewPlayerPanel");
                }
            }
        }

        private System.Collections.IEnumerator FadeOut(int mode)
        {
            // Alpha rises by 2 per second from fully transparent, so the fade-out takes about 0.5
            // s before the next scene is chosen.
            Color col = new Color(0f, 0f, 0f, 0f);
            shadowScene.gameObject.SetActive(true);

            bottomPanelAnim.Play("bottom_panel_hide");

            while (col.a < 1f)
            {
                shadowScene.color = col;
                col.a = Mathf.Min(1f, col.a + 2f*Time.deltaTime);
                yield return 0;
            }

            // Checked in order: if MaxAvailableLevel is exactly 11 and comicsShowed[0] is still 0,
            // Comics01 is chosen and the flag is set and saved so the comic plays once; otherwise
            // 51 or more with levelUnlock[59] not equal to 1 leads to MetaMapExtra; anything else
            // leads to MetaMap. For example, 52 with levelUnlock[59] == 1 falls through to
            // MetaMap.
            if (Player.I.MaxAvailableLevel == 11 && Player.I.comicsShowed[0] == 0)
            {
                Player.I.NextScene = "Comics01";
                Player.I.comicsShowed[0] = 1;
                Player.I.Save();
            }
            else if (Player.I.MaxAvailableLevel >= 51 && Player.I.levelUnlock[59] != 1)
            {
                Player.I.NextScene = "MetaMapExtra";
            }
            else
            {
                Player.I.NextScene = "MetaMap";
            }
            
            Application.LoadLevel("Loader");
        }

    }
}
