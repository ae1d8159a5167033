/*
 * Runs the map screen: fades the scene in from black on start, switches to the map music, and
 * handles the navigation, purchase, restore and rewarded-video buttons. Every navigation method
 * hides all windows and then runs FadeOut, which darkens the shared shadowScene image, stores a
 * scene name in Player.I.NextScene and loads the "Loader" scene. A buy or restore click starts the
 * ShowLoading overlay, and the matching result callback later stops all coroutines and runs
 * HideLoading. Unlocks and saves go through the Player.I and PlayerProfile.I singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class MetaMapManager : wqLocalSingletonBehaviour<MetaMapManager>
	{
		public delegate void LevelsDataChanged();
		/// <summary>
		/// Raised by UpdateButtons so that subscribed map buttons can refresh themselves after
		/// unlocks or progress changes.
		/// </summary>
		public event LevelsDataChanged OnMapButtonUpdate;
		public wqWindowManager windowManager;
		[SerializeField]
		private Animation bottomPanelAnim = null;
		[SerializeField]
		private UnityEngine.UI.Image shadowScene = null;
		[SerializeField]
		private GameObject trophyButton = null;
		[SerializeField]
		private GameObject infoPanel = null;
		[SerializeField]
		private GameObject levelInfoPanel = null;
		[SerializeField]
		private GameObject worldInfoPanel = null;
		[SerializeField]
		private GameObject messagePanel = null;
		[SerializeField]
		private GameObject uiBlocker = null;
		[SerializeField]
		private bool isMetaMapExtra = false;
		[SerializeField]
		private GameObject extraLevelsButton = null;
		public GameObject selectEffect = null;

		[Header("Panel Buttons")]
		public tk2dSpriteButton m_BuyButton;
		public tk2dTextMesh m_BuyButtonLabel;
		/// <summary>
		/// Grey tint applied to the restore label when ActivateButton(false) disables the store
		/// buttons.
		/// </summary>
		public Color m_DisabledColor = new Color (0.5f, 0.5f, 0.5f, 1);
		public tk2dSpriteButton m_RestoreButton;
		public tk2dTextMesh m_RestoreButtonLabel;

		[Header("Loading Animation")]
		public tk2dSprite m_ShadowBack;
		public tk2dSprite m_SpriteAnim;

		public bool videoLoaded = false;

		private bool isShowenInfoPanel = false;

		/// <summary>
		/// The buy and restore buttons start hidden here; ActivateButton changes only their state
		/// and colour, and OnGameBought hides them again after a purchase.
		/// </summary>
		void OnEnable ()
		{
			m_BuyButton.gameObject.SetActive (false);
			m_RestoreButton.gameObject.SetActive (false);

			// On the extra map, a current level below 51 is moved up to MaxAvailableLevel.
			if (isMetaMapExtra && Player.I.CurrentLevel < 51)
			{
				Player.I.CurrentLevel = Player.I.MaxAvailableLevel;
			}

			if (!ProjectSettings.I.isTrophiesEnabled)
			{
				trophyButton.SetActive (false);
			}

			if (extraLevelsButton != null)
			{
				extraLevelsButton.SetActive (true);
				// Hover handlers are added here and removed in OnDisable, so each enable cycle
				// leaves exactly one subscription; ShowInfoPanel also removes them, and removing a
				// handler that is not attached does nothing.
				extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOver += OnHoverOverExtraButton;
				extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOut += OnHoverOutExtraButton;
			}
		}

		void OnDisable ()
		{
			if (extraLevelsButton != null)
			{
				extraLevelsButton.SetActive (true);
				extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOver -= OnHoverOverExtraButton;
				extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOut -= OnHoverOutExtraButton;
			}
		}

		void Start ()
		{
			StartCoroutine (FadeIn ());

			// Play meta-map music if needed.
			if (AudioManager.I.GetMusicClipId != AudioClipId.music_meta_map)
			{
				AudioManager.I.PlayMusic(AudioClipId.music_meta_map);
			}
		}

		public void GetProductData (bool _connected)
		{
		}

		/// <summary>
		/// A failed product query changes only the restore button; a successful one returns both
		/// buttons to normal.
		/// </summary>
		public void OnGetProductsData (bool _result, HashSet <string> _products)
		{
			if (_result)
			{
				// Enable buy and restore buttons.
				ActivateButton (true);
			}
			else
			{
				// Disable buy and restore buttons.
				ActivateButton (false);
			}
		}

		public void OnHoverOverExtraButton ()
		{
			if (messagePanel != null)
			{
				messagePanel.SetActive (true);
			}
		}

		public void OnHoverOutExtraButton ()
		{
			if (messagePanel != null)
			{
				messagePanel.SetActive (false);
			}
		}

		public void DisableInfoPanel ()
		{
			infoPanel.SetActive (false);
			isShowenInfoPanel = true;
			uiBlocker.SetActive (false);
			levelInfoPanel.SetActive (false);
			worldInfoPanel.SetActive (false);
		}

		public void ActivateButton (bool _activate)
		{
			if (_activate)
			{
				m_BuyButtonLabel.color = Color.white;
				m_BuyButtonLabel.Commit ();
				m_RestoreButtonLabel.color = Color.white;
				m_RestoreButtonLabel.Commit ();
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
			else
			{
				m_RestoreButtonLabel.color = m_DisabledColor;
				m_RestoreButtonLabel.Commit ();
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
		}

		public void OnButtonBuy_Clicked ()
		{
			StartCoroutine (ShowLoading ());
		}

		/// <summary>
		/// Precondition: levelUnlock has at least 60 entries, since indices 0 to 59 are all set to
		/// 1. StopAllCoroutines ends the ShowLoading started by the buy click, and any fade still
		/// running, before HideLoading fades the overlay out from full opacity.
		/// </summary>
		public void OnGameBought (bool _result)
		{
			if (_result)
			{
				// Unlock all levels.
				for (int i = 0; i < 60; i ++)
				{
					Player.I.levelUnlock[i] = 1;
				}
				UpdateButtons ();
				// Save data.
				Player.I.Save ();
				// Player profile save.
				Player.I.isGameBought = true;
				PlayerProfile.I.Save ();
				// Hiding both buttons keeps them from being used again after a purchase.
				m_BuyButton.gameObject.SetActive (false);
				m_RestoreButton.gameObject.SetActive (false);
			}
			else
			{
				Debug.Log ("Game wasn't bought!");
			}
			StopAllCoroutines ();
			StartCoroutine (HideLoading ());
		}

		public void OnButtonRestore_Clicked ()
		{
			StartCoroutine (ShowLoading ());
		}

		/// <summary>
		/// Each product named "BuyFullGame" runs the full OnGameBought path. That path also
		/// restarts HideLoading, so on success the overlay fade is restarted once more by the lines
		/// after the loop.
		/// </summary>
		public void OnRestorePurchases (bool _result, HashSet <string> _products)
		{
			if (_result)
			{
				Debug.Log ("Restore products success!");
				// Process results.
				foreach (string _itemDescription in _products)
				{
					if (_itemDescription == "BuyFullGame")
					{
						OnGameBought (true);
					}
				}
			}
			else
			{
				Debug.LogError ("Restore products failed!");
			}
			StopAllCoroutines ();
			StartCoroutine (HideLoading ());
		}

		public void OpenAchievementsPanel ()
		{
			windowManager.ShowWnd ("AchievementsPanel", true, false, true);
		}

		public void OpenSettingsPanel ()
		{
			windowManager.ShowWnd ("SettingsPanel", true, false, true);
		}

		public void MoveToMainMenu ()
		{
			windowManager.HideAll (true);
			StartCoroutine (FadeOut (0));
		}

		/// <summary>
		/// The reward delegate is registered after the ad is shown. Only AdEventShowSuccess changes
		/// the game: it hides the windows and fades out with mode 1, the same path as MoveToGame.
		/// Every other event only logs.
		/// </summary>
		public void ShowVideo()
		{
			if (Yodo1U3dAds.VideoIsReady())
			{	
				// Display a video ad.
				Yodo1U3dAds.ShowVideo();
				Yodo1U3dSDK.setRewardVideoDelegate((Yodo1U3dConstants.AdEvent adEvent, string error) =>
				{
					Debug.Log("RewardVideoDelegate:" +adEvent + "\n" + error);
					switch (adEvent)
					{
					case Yodo1U3dConstants.AdEvent.AdEventClick:
						// The reward video ad has been clicked.
						Debug.Log("Rewarded video ad has been clicked.");
						break;
					case Yodo1U3dConstants.AdEvent.AdEventClose:
						// The reward video ad has been closed.
						Debug.Log("Rewarded video ad has been closed.");
						break;
					case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
						windowManager.HideAll (true);
						StartCoroutine (FadeOut (1));
						Debug.Log("Rewarded video ad has shown successful.");
						break;
					case Yodo1U3dConstants.AdEvent.AdEventShowFail:
						Debug.Log("Rewarded video ad show failed, the error message:" + error);
						break;
					case Yodo1U3dConstants.AdEvent.AdEventFinish:
						Debug.Log("Rewarded video ad has been played finish, give rewards to the player.");
						break;
					}
				});
			}
			else
			{
				Debug.Log("Rewarded video is not ready");
			}
		}

		public void MoveToGame ()
		{
			windowManager.HideAll (true);
			StartCoroutine (FadeOut (1));
		}

		/// <summary>
		/// With MaxAvailableLevel of 51 or more the player goes on through FadeOut mode 3;
		/// otherwise the info panel blocks input instead.
		/// </summary>
		public void MoveToExtraLevels ()
		{
			if (Player.I.MaxAvailableLevel >= 51)
			{
				windowManager.HideAll (true);
				StartCoroutine (FadeOut (3));
			}
			else
			{
				ShowInfoPanel ();
			}
		}

		public void MoveToMetaScene ()
		{
			windowManager.HideAll (true);
			StartCoroutine (FadeOut (4));
		}

		public void MoveToMetaMap ()
		{
			windowManager.HideAll (true);
			StartCoroutine (FadeOut (2));
		}

		public void UpdateButtons ()
		{
			// The select effect is switched back on before subscribers refresh.
			if (!selectEffect.gameObject.activeSelf)
			{
				selectEffect.gameObject.SetActive (true);
			}
			// The null check skips the call when no button has subscribed, since raising an event
			// with no handlers would throw.
			if (OnMapButtonUpdate != null)
			{
				OnMapButtonUpdate ();
			}
			if (extraLevelsButton != null)
			{
				extraLevelsButton.SetActive (true);
			}
		}

		public void BlockInput ()
		{
			uiBlocker.SetActive (true);
		}

		private void ShowInfoPanel ()
		{
			infoPanel.SetActive (true);
			uiBlocker.SetActive (true);
			// Detaching the hover handlers keeps the message panel from toggling while the info
			// panel is open. DisableInfoPanel does not attach them again; OnEnable does.
			extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOver -= OnHoverOverExtraButton;
			extraLevelsButton.GetComponent <tk2dUIItem> ().OnHoverOut -= OnHoverOutExtraButton;
		}

		void Update ()
		{
			// For testing.
			if (!ProjectSettings.I.isCheatEnabled)
			{
				return;
			}
			if (Input.GetKeyDown (KeyCode.O))
			{
				Player.Instance.MaxAvailableLevel = 60;
				for (int i = 0; i < Player.Instance.levelStars.Length; i ++)
				{
					// Example: with 60 entries, indices 0 to 47 get 3 stars and indices 48 to 59
					// get 1.
					if (i < 48)
					{
						Player.Instance.levelStars[i] = 3;
					}
					else
					{
						Player.Instance.levelStars[i] = 1;
					}
				}
				UpdateButtons ();
			}
		}

		/// <summary>
		/// Fade in scene with gameobject activation without sprite childs.
		/// </summary>
		private IEnumerator FadeIn ()
		{
			// Color to fade.
			Color col = new Color (0, 0, 0, 1);
			// Set full color.
			shadowScene.color = col;
			shadowScene.gameObject.SetActive (true);

			// Play next animation.
			bottomPanelAnim.Play ("bottom_panel_show");

			// Wait a moment.
			yield return new WaitForSeconds (0.1f);

			// Do fade-in.
			while (col.a > 0)
			{
				// Fade object.
				shadowScene.color = col;
				// Decrease opacity.
				col.a = Mathf.Max (0, col.a - 1.5f * Time.deltaTime);
				// Skip frame.
				yield return null;
			}

			// Disable object.
			shadowScene.gameObject.SetActive (false);
		}

		private IEnumerator FadeOut (int mode)
		{
			// Color to fade.
			Color col = new Color (0, 0, 0, 0);
			shadowScene.gameObject.SetActive (true);

			// Play next animation.
			bottomPanelAnim.Play ("bottom_panel_hide");

			// Do fade-out.
			while (col.a < 1)
			{
				// Fade object.
				shadowScene.color = col;
				// Increase opacity.
				col.a = Mathf.Min (1, col.a + 2 * Time.deltaTime);
				// Skip frame.
				yield return null;
			}

			// Set scene name
			switch (mode)
			{
			// Mode selects the next scene: 0 main menu, 1 game, 2 map, 3 extra levels, 4 meta
			// scene. Any other value leaves NextScene unchanged.
			case 0:
				{
					Player.I.NextScene = "MainMenu";
					break;
				}
			case 1:
				{
					Player.I.NextScene = "GameTemplate";
					break;
				}
			case 2:
				{
					Player.I.NextScene = "MetaMap";
					break;
				}
			case 3:
				{
					// Comics10 is chosen only while comicsShowed[9] is 0, and the flag is set at
					// once, so later visits go straight to MetaMapExtra.
					if (Player.I.comicsShowed[9] == 0)
					{
						Player.I.NextScene = "Comics10";
						Player.I.comicsShowed[9] = 1;
					}
					else
					{
						Player.I.NextScene = "MetaMapExtra";
					}
					break;
				}
			case 4:
				{
					Player.I.NextScene = "MetaScene";
					break;
				}
			}
			// The event name is the playing-on-level prefix joined with Player.I.RealLevel. It is
			// sent for every mode, just before the Loader scene is loaded.
			AnalyticsEvents.SendEvent(AnalyticsEvents.m_PlayingOnLevel + Player.I.RealLevel);
			// Load next scene.
			Application.LoadLevel ("Loader");
		}

		private IEnumerator ShowLoading ()
		{
			// Color to fade.
			float col = 0;
			m_ShadowBack.gameObject.SetActive (true);
			m_SpriteAnim.gameObject.SetActive (true);
			while (col < 1)
			{
				// Fade object.
				m_ShadowBack.alpha = col / 2;
				m_SpriteAnim.alpha = col;
				// Increase opacity.
				col = Mathf.Min (1, col + 2 * Time.deltaTime);
				// Skip frame.
				yield return null;
			}
		}

		private IEnumerator HideLoading ()
		{
			// Color to fade.
			float col = 1;
			// This loop starts from full opacity whatever the overlay currently shows, and
			// deactivates both sprites at the end so they do not catch input.
			while (col > 0)
			{
				// Fade object.
				m_ShadowBack.alpha = col / 2;
				m_SpriteAnim.alpha = col;
				// Decrease opacity.
				col = Mathf.Max (0, col - 1.5f * Time.deltaTime);
				// Skip frame.
				yield return null;
			}
			m_ShadowBack.gameObject.SetActive (false);
			m_SpriteAnim.gameObject.SetActive (false);
		}
	}
}
