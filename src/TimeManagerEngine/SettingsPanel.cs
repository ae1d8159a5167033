/*
 * Settings window with three tabs (settings, mode, credits) that writes each change to Player at
 * once. It remembers the values from when it was shown so Decline can put them back. OnStartShow
 * reads Player into the toggles, scrollbars and icons and fills the cached fields. The slider,
 * toggle and mute handlers update Player and refresh the icons. OK saves as is, while Decline
 * restores the cached values and then saves; both then hide the window or switch to the pause
 * panel, depending on the loaded scene.
 */
using UnityEngine;
using UnityEngine.Events;
using elrorel;

namespace TimeManagerEngine
{
	public class SettingsPanel : wqWindowCustomClip
    {
		#region Fields

		public GameObject backgroundFullSound;

        public GameObject backgroundFullMusic;

        public GameObject settingWindow;

        public GameObject modeWindow;

        public GameObject creditsWindow;

        public Transform thumbButton;

        public GameObject buildVersion;

        public GameObject musicFull;

        public GameObject soundFull;

        public GameObject musicEmpty;

        public GameObject soundEmpty;

        public GameObject modeControl;
        public GameObject settingsControl;
        public GameObject creditsControl;

        public tk2dSpriteButton soundButton;

        public tk2dSpriteButton musicButton;

        public tk2dUIScrollbar soundSlider;

        public tk2dUIScrollbar musicSlider;

        public tk2dUIToggleButton fullScreenToggle;

        public tk2dUIToggleButton systemCursorToggle;

        public tk2dUIToggleButton standartModeToggle;
        public tk2dUIToggleButton easyModeToggle;

        public tk2dUIToggleButton hintsToogle;

        public UnityEvent m_ShowCreditsEvent;

        /// <summary>
        /// These cached fields hold the volume, fullscreen, cursor and hints values from the last
        /// OnStartShow, and only OnButtonDecline_Clicked reads them.
        /// </summary>
        private int soundVolumeCachedValue;

        private int musicVolumeCachedValue;

        private bool fullscreenCachedValue;

        private bool systemCursorCachedValue;

        private bool hintsCachedValue;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Refreshes the controls and caches every time the object is enabled, not only when the
		/// window base starts a show.
		/// </summary>
		private void OnEnable()
		{
			OnStartShow();
		}

        protected override void OnStartShow()
        {
            base.OnStartShow();

            Mode currMode = Player.I.CurrentMode;
            // The two mode toggles are set as a pair, so when the mode is Easy or Standart exactly
            // one of them is on.
            easyModeToggle.IsOn = (currMode == Mode.Easy);
            standartModeToggle.IsOn = (currMode == Mode.Standart);

            // On iPhone and Android the fullscreen and cursor toggles are hidden and their cached
            // values are not read; only hints are loaded.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                fullScreenToggle.gameObject.SetActive(false);
                systemCursorToggle.gameObject.SetActive(false);

                hintsCachedValue = Player.I.TutorialEnabled;
                hintsToogle.IsOn = hintsCachedValue;
            }
            else
            {
                fullscreenCachedValue = Player.Instance.Fullscreen;
                fullScreenToggle.IsOn = fullscreenCachedValue;

                systemCursorCachedValue = Player.Instance.SystemCursor;
                systemCursorToggle.IsOn = systemCursorCachedValue;

                hintsCachedValue = Player.I.TutorialEnabled;
                hintsToogle.IsOn = hintsCachedValue;
            }

            soundVolumeCachedValue = Player.Instance.SoundVolume;
            musicVolumeCachedValue = Player.Instance.MusicVolume;
            this.buildVersion.GetComponent<tk2dTextMesh>().text = "Build version: " + Application.version;

            // Icons first, then scrollbars from the stored volumes, then the full/empty icons,
            // which read the background scales.
            this.UpdateIcons();
            this.UpdateScrollbars();
            this.UpdateSlider();
        }

        public void OnSliderSound_ValueChanged(tk2dUIScrollbar soundScrollbar)
        {
            // Maps the scrollbar value to a 0 to 100 volume, truncating: 0.756 becomes 75.
            float currSoundVolume = soundScrollbar.Value * 100f;
            Player.Instance.SoundVolume = (int)currSoundVolume;

            UpdateIcons();
            UpdateSlider();
        }

        public void OnSliderMusic_ValueChanged(tk2dUIScrollbar musicScrollbar)
        {
            float currMusicVolume = musicScrollbar.Value * 100f;
            Player.Instance.MusicVolume = (int)currMusicVolume;

            UpdateIcons();
            UpdateSlider();
        }

        public void OnToggleFullscreen_Toggle(tk2dUIToggleButton fullscreenToggleButton)
        {
            Player.Instance.Fullscreen = fullscreenToggleButton.IsOn;
        }

        /// <summary>
        /// Inverts the stored flag rather than reading hintsToggleButton.IsOn, so each call flips
        /// it once.
        /// </summary>
        public void OnToggleHints_Toggle(tk2dUIToggleButton hintsToggleButton)
        {
            Player.I.TutorialEnabled = !Player.I.TutorialEnabled;
        }

        public void OnToggleSystemCursor_Changed(tk2dUIToggleButton systemCursorToggleButton)
        {
            Player.Instance.SystemCursor = systemCursorToggleButton.IsOn;

            if (Player.Instance.SystemCursor)
            {
                // A null texture restores the system cursor; otherwise the project's cursor
                // texture is used with its hotspot at the top-left corner.
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(wqGlobalSingletonBehaviour<ProjectSettings>.I.cursorTexture, Vector2.zero, CursorMode.Auto);
            }
        }

        public void OnButtonSound_Clicked()
        {
            // Flips the mute flag, then redraws the button state, the scrollbars and the
            // full/empty icons from Player.
            Player.Instance.IsMuteSound = !Player.Instance.IsMuteSound;
            this.UpdateIcons();
            this.UpdateScrollbars();
            this.UpdateSlider();
        }

        public void OnButtonMusic_Clicked()
        {
            Player.Instance.IsMuteMusic = !Player.Instance.IsMuteMusic;
            this.UpdateIcons();
            this.UpdateScrollbars();
            this.UpdateSlider();
        }

        /// <summary>
        /// Each tab handler activates one control/window pair and deactivates the other two, so
        /// only the chosen tab shows.
        /// </summary>
        public void OnModeButtonClicked()
        {
            settingsControl.gameObject.SetActive(false);
            modeControl.gameObject.SetActive(true);
            creditsControl.gameObject.SetActive(false);

            settingWindow.gameObject.SetActive(false);
            modeWindow.gameObject.SetActive(true);
            creditsWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides only the mode window; the tab controls keep their current state.
        /// </summary>
        public void OnModeWindowClosed()
        {
            modeWindow.SetActive(false);
        }

        public void OnModeStandartChosen()
        {
            // The toggles are set by hand so the two mode toggles stay opposite.
            Player.Instance.CurrentMode = Mode.Standart;
            easyModeToggle.IsOn = false;
            standartModeToggle.IsOn = true;
        }

        public void OnModeEasyChosen()
        {
            Player.Instance.CurrentMode = Mode.Easy;
            easyModeToggle.IsOn = true;
            standartModeToggle.IsOn = false;
        }

        public void OnButtonDecline_Clicked()
        {
            // Restores the values cached at show time. The cursor goes through its toggle and
            // handler so Cursor.SetCursor is applied again, and hints are written only when they
            // differ.
            Player.Instance.SoundVolume = soundVolumeCachedValue;
            Player.Instance.MusicVolume = musicVolumeCachedValue;
            Player.Instance.Fullscreen = fullscreenCachedValue;
            systemCursorToggle.IsOn = systemCursorCachedValue;
            OnToggleSystemCursor_Changed(systemCursorToggle);
            if (Player.I.TutorialEnabled != hintsCachedValue)
                Player.I.TutorialEnabled = hintsCachedValue;
            // Saves after restoring, so the reverted values are the ones that persist.
            Player.Instance.Save();

            // In the main menu the window just closes; in any other scene it goes back to the
            // pause panel.
            if (Application.loadedLevelName.Equals("MainMenu"))
            {
                wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.HideWnd(this, true, false);
                return;
            }
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("PausePanel", true, true, true);
        }

        public void OnButtonOk_Clicked()
        {
            // Changes were already written to Player as they were made, so OK only has to save.
            Player.Instance.Save();

            // On the two map scenes and the main menu the window closes; elsewhere the pause panel
            // takes its place.
            if (Application.loadedLevelName.Equals("MetaMap") || Application.loadedLevelName.Equals("MetaMapExtra"))
            {
                wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.HideWnd(this, true, false);
                return;
            }
            if (Application.loadedLevelName.Equals("MainMenu"))
            {
                wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.HideWnd(this, true, false);
                return;
            }
            wqLocalSingletonBehaviour<wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("PausePanel", true, true, true);
        }

        public void OnButtonCredits_Clicked()
        {
            settingsControl.gameObject.SetActive(false);
            modeControl.gameObject.SetActive(false);
            creditsControl.gameObject.SetActive(true);

            settingWindow.gameObject.SetActive(false);
            modeWindow.gameObject.SetActive(false);
            creditsWindow.gameObject.SetActive(true);
        }

        public void OnButtonSetting_Clicked()
        {
            settingsControl.gameObject.SetActive(true);
            modeControl.gameObject.SetActive(false);
            creditsControl.gameObject.SetActive(false);

            settingWindow.gameObject.SetActive(true);
            modeWindow.gameObject.SetActive(false);
            creditsWindow.gameObject.SetActive(false);
        }

        private void UpdateSlider()
        {
            // Picks full or empty icons from each background's x scale against 0.5, not from the
            // volume values.
            if (backgroundFullMusic.transform.localScale.x < 0.5f)
            {
                musicFull.gameObject.SetActive(false);
                musicEmpty.gameObject.SetActive(true);
            }
            else
            {
                musicFull.gameObject.SetActive(true);
                musicEmpty.gameObject.SetActive(false);
            }

            if (backgroundFullSound.transform.localScale.x < 0.5f)
            {
                soundFull.gameObject.SetActive(false);
                soundEmpty.gameObject.SetActive(true);
            }
            else
            {
                soundFull.gameObject.SetActive(true);
                soundEmpty.gameObject.SetActive(false);
            }
        }

        private void UpdateScrollbars()
        {
            // Inverse of the slider handlers: a volume of 75 gives a scrollbar value of 0.75.
            soundSlider.Value = Player.Instance.SoundVolume/ 100f;
            musicSlider.Value = Player.Instance.MusicVolume/ 100f;
        }

        private void UpdateIcons()
		{
            // A muted channel shows its button in the disabled state, otherwise in the normal
            // state.
            soundButton.ButtonState = (Player.Instance.IsMuteSound) ? tk2dSpriteButton.eButtonState.kDisabled : tk2dSpriteButton.eButtonState.kNormal;
            musicButton.ButtonState = (Player.Instance.IsMuteMusic) ? tk2dSpriteButton.eButtonState.kDisabled : tk2dSpriteButton.eButtonState.kNormal;
        }
		#endregion Methods
	}
}
