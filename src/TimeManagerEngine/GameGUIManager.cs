/*
 * Runs the in-level GUI. It fades the scene in from black, opens the start panels, toggles a pause
 * panel with Escape, and records the result when the task manager reports every task done.
 * Finishing a level updates saved stars and the unlocked level, awards achievements, waits for
 * effects, and then opens the finish panel with game time frozen. Each navigation button hides all
 * windows and starts a fade-out. The fade-out picks Player.NextScene from an integer mode and
 * loads the Loader scene. Several methods share the UI blocker object and the AppTimer game time
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TimeManagerEngine
{
	public class GameGUIManager : wqLocalSingletonBehaviour<GameGUIManager>
	{
		public wqWindowManager windowManager;
		
		/// <summary>
		/// Show and hide clips for these three panels are played by name in IE_ShowingGamePanels
		/// and IE_FadeOut.
		/// </summary>
		[SerializeField] Animation bottomPanelAnim;
		[SerializeField] Animation resourcesPanelAnim;
		[SerializeField] Animation timerPanelAnim;
		/// <summary>
		/// Full-screen sprite whose alpha the fade coroutines drive; it is switched on at the start
		/// of each fade.
		/// </summary>
		[SerializeField] tk2dSprite shadowScene;
		[SerializeField] GameObject uiBlocker;
		[SerializeField] GameObject changeTutorialEnabledButton;
		[SerializeField] tk2dTextMesh changeTutorialEnabledLabel;
		[SerializeField] Transform timerProgress;
		[SerializeField] MobileGUIManager mobileGuiManager;
		[SerializeField] LevelHit levelHit;
		
        /// <summary>
        /// Set when Escape opens the pause panel and cleared only by the Escape resume branch, so
        /// opening the pause panel from a button leaves it false.
        /// </summary>
        private bool onPause;
        

		void Start()
		{
			// FinishLevel removes itself from this event, so level completion is handled once per
			// scene start.
			wqLocalSingletonBehaviour<TaskManager>.Instance.event_tasksCompleted += FinishLevel;

			StartCoroutine(IE_FadeIn());
		}

		void OnEnable()
		{
			// Refreshes the button right away, then follows later tutorial toggles; OnDisable
			// removes the same handler, which keeps enable and disable cycles balanced.
			UpdateChangeTutorialButton();
			Player.I.event_tutorial_enabled_changed += UpdateChangeTutorialButton;
		}

		void Update()
		{

			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (!onPause) {
					OpenPausePanel();
                    onPause = true;
                }
				else {
					// OpenPausePanel sets the scale to 0. A second Escape therefore resumes only
					// after something else has made the scale nonzero; while it stays 0 the press
					// does nothing.
					if (wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale != 0) {
						windowManager.HideAll();
						wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1f;
						onPause = false;
                    }
				}
			}

		}

		void OnDisable()
		{
			Player.I.event_tutorial_enabled_changed -= UpdateChangeTutorialButton;
		}

		void UpdateChangeTutorialButton()
		{
			changeTutorialEnabledLabel.text = Player.I.TutorialEnabled ? LocalizationManager.GetLocalizedString("game_btn_disable_tutorial") : LocalizationManager.GetLocalizedString("game_btn_enable_tutorial");
			// The toggle button is visible only when TutorialsManager has a tutorial for the
			// current real level.
			changeTutorialEnabledButton.SetActive(wqLocalSingletonBehaviour<TutorialsManager>.I.HasImplementationForLevel(Player.I.RealLevel));
		}

		#region Кнопки - переходы
		public void OpenPausePanel()
		{
			windowManager.ShowWnd("PausePanel", true, false, true);
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 0;
		}

		public void OpenFinishPanel()
		{
			windowManager.ShowWnd("FinishPanel", true, false, true);
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 0;
		}

		/// <summary>
		/// isRestart true reloads the current scene; false moves the player on, possibly through a
		/// comic, as chosen in IE_FadeOut mode 0.
		/// </summary>
		public void MoveToGame(bool isRestart=true)
		{
			windowManager.HideAll();
			StartCoroutine(IE_FadeOut(0, isRestart));
		}

		public void ChangeMode()
		{
			windowManager.HideAll();
			StartCoroutine(IE_FadeOut(3));
		}

		public void MoveToMetaMap()
		{
			windowManager.HideAll();
			StartCoroutine(IE_FadeOut(1));
		}

		public void MoveToMetaMapExtra()
		{
			windowManager.HideAll();
			StartCoroutine(IE_FadeOut(2));
		}

		public void MoveToMainMenu()
		{
			windowManager.HideAll();
			StartCoroutine(IE_FadeOut(4));
		}

		public void ShowGamePanel()
		{
			StartCoroutine(IE_ShowingGamePanels());
		}

		public void FinishLevel()
		{
			wqLocalSingletonBehaviour<TaskManager>.Instance.event_tasksCompleted -= FinishLevel;

			// Keeps the best star count for the current level. For example, a stored 2 and a run
			// of 1 leaves 2.
			Player.Instance.levelStars[Player.Instance.CurrentLevel - 1] = Mathf.Max(Player.Instance.levelStars[Player.Instance.CurrentLevel - 1], Player.Instance.currStarsAmount);
			// Unlocks the next level only when the real level has stars. RealLevel 5 with
			// levelStars[4] = 2 gives 6, and with 0 gives 5. Real levels of 0 or below read index
			// 0.
			Player.Instance.MaxAvailableLevel = Player.Instance.levelStars[Player.Instance.RealLevel <= 0 ? 0 : Player.Instance.RealLevel - 1] > 0 ? Player.Instance.RealLevel + 1 : Player.Instance.RealLevel;
			Player.Instance.Save();

			wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_mission_completed, 3f, 1f);
			// Freezes game time before the finish sequence, and the blocker stops further input
			// until the finish panel appears.
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 0;
			
			UIBlockerSetActive(true);
			changeTutorialEnabledButton.SetActive(false);

			GetAchievement();

            StartCoroutine(IE_FinishLevel());
		}
		#endregion

		#region Эффекты
		IEnumerator IE_ShowingGamePanels()
		{
			bottomPanelAnim.Play("bottom_panel_show");
			resourcesPanelAnim.Play("resource_panel_show");
			timerPanelAnim.Play("timer_panel_show");
			// The blocker sits on layer 5 for the 0.9 s the show animations run. After the
			// StartMessage window opens, it goes back to layer 0 and is hidden.
			uiBlocker.gameObject.layer = 5;
			UIBlockerSetActive(true);

			yield return new WaitForSeconds(0.9f);
			GameGUIManager.Instance.windowManager.ShowWnd("StartMessage", true, false, false);
			UIBlockerSetActive(false);
			uiBlocker.gameObject.layer = 0;
		}
		#endregion

		public void UIBlockerSetActive(bool val)
		{
			uiBlocker.gameObject.SetActive(val);
		}

		public float GetTimerProgress()
		{
			// The value is read from the bar's vertical scale, so whatever scales timerProgress
			// sets it.
			return timerProgress.localScale.y;
		}

		#region Private methods
		private void GetAchievement()
		{
			// Outside Easy mode, achievements are skipped unless the real level has stars, using
			// the same index rule as MaxAvailableLevel.
			if (Player.Instance.CurrentMode != Mode.Easy) {
				if (Player.Instance.levelStars[Player.Instance.RealLevel <= 0 ? 0 : Player.Instance.RealLevel - 1] <= 0) {
					return;
				}
			}	
			
			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				// Any real level from -9 to 0 earns Secret.
				if (Player.I.RealLevel == -9
				    || Player.I.RealLevel == -8
				    || Player.I.RealLevel == -7
				    || Player.I.RealLevel == -6
				    || Player.I.RealLevel == -5
				    || Player.I.RealLevel == -4
				    || Player.I.RealLevel == -3
				    || Player.I.RealLevel == -2
				    || Player.I.RealLevel == -1
				    || Player.I.RealLevel == 0) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.Secret);
				}
			}
			
			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				// The next checks pair one real level with star entries at fixed indexes. A stored
				// 0 passes these >= 0 tests.
				if (Player.Instance.levelStars[0] >= 0 && Player.I.RealLevel == -8 && Player.Instance.levelStars[1] >= 0) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.FirstSecret);
				}
			}
			
			
			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				if (Player.I.RealLevel == -6 && Player.Instance.levelStars[3] >= 0) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.SecondSecret);
				}
			}
			
			
			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				if (Player.I.RealLevel == -3 && Player.Instance.levelStars[5] >= 0 && Player.Instance.levelStars[6] >= 0) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.ThirdSecret);
				}
			}

			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				if (Player.I.RealLevel == 0 && Player.Instance.levelStars[9] >= 0 && Player.Instance.levelStars[8] >= 0) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.FourthSecret);
				}
			}

			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				if ((Player.I.RealLevel == 49 && Player.Instance.levelStars[7] >= 0) || (Player.I.RealLevel == 48 && Player.Instance.levelStars[8] >= 0)) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.FifthSecret);
				}
			}
			
			if (wqLocalSingletonBehaviour<AchievementManager>.Inited) {
				// Each Length test guards the index beside it. Together they require at least 11
				// entries and the first ten above 0.
				if ((Player.Instance.levelStars.Length > 1 && Player.Instance.levelStars[0] > 0)
				    && (Player.Instance.levelStars.Length > 2 && Player.Instance.levelStars[1] > 0)
				    && (Player.Instance.levelStars.Length > 3 && Player.Instance.levelStars[2] > 0)
				    && (Player.Instance.levelStars.Length > 4 && Player.Instance.levelStars[3] > 0)
				    && (Player.Instance.levelStars.Length > 5 && Player.Instance.levelStars[4] > 0)
				    && (Player.Instance.levelStars.Length > 6 && Player.Instance.levelStars[5] > 0)
				    && (Player.Instance.levelStars.Length > 7 && Player.Instance.levelStars[6] > 0)
				    && (Player.Instance.levelStars.Length > 8 && Player.Instance.levelStars[7] > 0)
				    && (Player.Instance.levelStars.Length > 9 && Player.Instance.levelStars[8] > 0)
				    && (Player.Instance.levelStars.Length > 10 && Player.Instance.levelStars[9] > 0)) {
					wqLocalSingletonBehaviour<AchievementManager>.Instance.EarnAchievement(AchievementType.KeeperSecret);
				}
			}

		}
		#endregion

        IEnumerator IE_FinishLevel()
        {
            // Polls every 0.1 s until EffectManager allows finishing. It then waits frame by frame
            // for the level-finish effect to stop before opening the finish panel.
            while (!wqLocalSingletonBehaviour<EffectManager>.I.CanFinishLevel())
            {
                yield return new WaitForSeconds(0.1f);
            }
            EffectBase eff = wqLocalSingletonBehaviour<EffectManager>.I.CreateEffect(EffectType.kEffect_LevelFinish, true);

			wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_firework, 1f, 1f);
			
            while (eff.IsPlaying)
            {
                yield return 0;
            }
            OpenFinishPanel();
        }

		IEnumerator IE_FadeIn()
		{
			// Alpha falls by 1.5 per second, so the fade takes about 0.67 s; StartPanel opens only
			// after the shadow is hidden.
			Color col = new Color(0, 0, 0, 1);
			shadowScene.color = col;
			shadowScene.gameObject.SetActive(true);
			while (col.a > 0){
				shadowScene.color = col;

				col.a = Mathf.Max(0, col.a - 1.5f*Time.deltaTime);
				yield return 0;
			}
			shadowScene.gameObject.SetActive(false);
			windowManager.ShowWnd("StartPanel", true, false, true);
		}

		/// <summary>
		/// mode selects the destination: 0 game flow, 1 meta map, 2 extra map, 3 mode change, and
		/// any other value the main menu.
		/// </summary>
		IEnumerator IE_FadeOut(int mode, bool isRestart = true)
		{
			// The level is captured before the fade, so the comic choice uses the level as it was
			// when fade-out began.
			var currLevel = Player.I.CurrentLevel;
			Color col = new Color(0, 0, 0, 0);
			shadowScene.gameObject.SetActive(true);

			bottomPanelAnim.Play("bottom_panel_hide");
			resourcesPanelAnim.Play("resource_panel_hide");
			timerPanelAnim.Play("timer_panel_hide");

			while (col.a < 1){
				shadowScene.color = col;
				
				// Alpha rises by 2 per second, about 0.5 s, before any scene change.
				col.a = Mathf.Min(1, col.a + 2f*Time.deltaTime);
				yield return 0;
			}

			if (mode == 0){
				Debug.Log (currLevel);
				// A restart reloads the active scene directly and skips NextScene and Loader.
				if (isRestart){
					SceneManager.LoadScene(SceneManager.GetActiveScene().name);
					yield break;
				}
				// Only the first matching branch runs. Each comic plays once, because its
				// comicsShowed flag is set here and saved below. If a level's comic was already
				// seen, the chain falls through to the level above 49 test or to MetaMap.
				if (!isRestart && Player.I.comicsShowed[1] == 0 && currLevel == 2){
					Player.I.NextScene = "Comics02";
					Player.I.comicsShowed[1] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[2] == 0 && currLevel == 3){
					Player.I.NextScene = "Comics03";
					Player.I.comicsShowed[2] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[3] == 0 && currLevel == 10){
					Player.I.NextScene = "Comics02_additional";
					Player.I.comicsShowed[3] = 1;

				}
				else if (!isRestart && Player.I.comicsShowed[4] == 0 && currLevel == 15){
					Player.I.NextScene = "Comics04";
					Player.I.comicsShowed[4] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[5] == 0 && currLevel == 20){
					Player.I.NextScene = "Comics03_additional";
					Player.I.comicsShowed[5] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[6] == 0 && currLevel == 25){
					Player.I.NextScene = "Comics05";
					Player.I.comicsShowed[6] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[7] == 0 && currLevel == 30){
					Player.I.NextScene = "Comics04_additional";
					Player.I.comicsShowed[7] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[8] == 0 && currLevel == 35){
					Player.I.NextScene = "Comics06";
					Player.I.comicsShowed[8] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[10] == 0 && currLevel == 37){
					Player.I.NextScene = "Comics07";
					Player.I.comicsShowed[10] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[11] == 0 && currLevel == 38){
					Player.I.NextScene = "Comics08";
					Player.I.comicsShowed[11] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[12] == 0 && currLevel == 40){
					Player.I.NextScene = "Comics05_additional";
					Player.I.comicsShowed[12] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[13] == 0 && currLevel == 0){
					Player.I.NextScene = "Comics09";
					Player.I.comicsShowed[13] = 1;
				}
				else if (!isRestart && Player.I.comicsShowed[14] == 0 && currLevel == 50){
					Player.I.NextScene = "Comics11";
					Player.I.comicsShowed[14] = 1;
				}
				else if (!isRestart && currLevel > 49){
					if (!isRestart && Player.I.comicsShowed[9] == 0){
						Player.I.NextScene = "Comics10";
						Player.I.comicsShowed[9] = 1;
					}
					else{
						Player.I.NextScene = "MetaMapExtra";
					}
				}
				else{
					Player.I.NextScene = "MetaMap";
				}

				// Only mode 0 saves in this method, so a comic flag set in mode 1 is not saved
				// here.
				Player.I.Save();
        

			}
			else if (mode == 1){
			
				if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX){
					if (Player.I.comicsShowed[9] == 0){
						Player.I.NextScene = "Comics10";
						Player.I.comicsShowed[9] = 1;
					}
					else{
						Player.I.NextScene = "MetaMapExtra";
					}
				}

				else if (Player.Instance.RealLevel > 3){
					Player.I.NextScene = "MetaScene";
				}
				else{
					Player.I.NextScene = "MetaMap";
				}
				
			}
			else if (mode == 2){
				Player.I.NextScene = "MetaMapExtra";
			}
			
			else if (mode == 3){
				if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX){
					Player.I.NextScene = "MetaMapExtra";
				}
				else{
					Player.I.NextScene = "MetaMap";
				}
				
			}
			else{
				Player.I.NextScene = "MainMenu";
			}

			// Every path that is not a restart sets NextScene before Loader is loaded.
			SceneManager.LoadScene("Loader");

		}
        #region GUI Callbacks

		private void OnChangeTutorialEnabledButton_clicked()
		{
			// The Yes callback flips the setting only on confirmation. The texts below follow the
			// current state, so they offer to disable while the tutorial is on.
			GUIPanelsParams.OnConfirmYes = () =>
			{
				Player.I.TutorialEnabled = !Player.I.TutorialEnabled;
				windowManager.HideWnd("ConfirmPanel");
			};
			GUIPanelsParams.OnConfirmNo = () => { windowManager.HideWnd("ConfirmPanel"); };
			
			if (Player.I.TutorialEnabled)
			{
				GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("tutorial_txt_disable_tutorial");
				GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("tutorial_dlg_disable_tutorial");
			}
			else
			{
				GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("tutorial_txt_enable_tutorial");
				GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("tutorial_dlg_enable_tutorial");
				// Offering to enable the tutorial also clears the timer pause.
				wqLocalSingletonBehaviour<TimerPanel>.I.PauseTimer = false;
			}

			windowManager.ChangeWndTo("ConfirmPanel");
		}
        #endregion

		public void ShowHints()
		{
			// The hint window and the UI blocker open together and close together in CloseHints.
			levelHit.ShowWindow();
			UIBlockerSetActive(true);
		}

		public void CloseHints()
		{
			levelHit.OnButtonCloseClick();
			UIBlockerSetActive(false);
		}
        
    }
}
