using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class UnlockLevelsPanel : wqWindowCustomClip
	{

		[Header("Panel Labels")]
		public tk2dTextMesh unlockLevelsLabel;
		public tk2dTextMesh noAdvertisementLabel;
		public tk2dTextMesh noInternetLabel;
		[Header("Panel Buttons")]
		public tk2dSpriteButton m_BuyButton;
		public tk2dSpriteAnimator m_BuyAnim;
		public tk2dTextMesh m_BuyLabel;
		public tk2dSpriteButton m_PlayButton;
		public tk2dSpriteAnimator m_PlayAnim;
		public tk2dSprite m_PlayIcon;
		public Color m_DisabledColor = new Color (0.5f, 0.5f, 0.5f, 1);

		[Header("Loading Animation")]
		public tk2dSprite m_ShadowBack;
		public tk2dSprite m_SpriteAnim;

		private bool m_PlayButtonActive = true;
		private bool m_PlayButtonStatechanged;
		private bool m_ShowNoAdText;

		private bool m_VideoShown;
		private bool m_VideoStateChanged;

		void Update ()
		{
			if (m_VideoStateChanged)
			{
				if (m_VideoShown)
				{
					AudioManager.I.gameObject.SetActive (false);
				}
				else
				{
					AudioManager.I.gameObject.SetActive (true);
				}
				m_VideoStateChanged = false;
			}
			if (m_PlayButtonStatechanged)
			{
				if (m_PlayButtonActive)
				{
					m_PlayAnim.Stop ();
					m_PlayAnim.gameObject.SetActive (false);
					m_PlayIcon.gameObject.SetActive (true);
					m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				}
				else
				{
					m_PlayIcon.gameObject.SetActive (false);
					m_PlayAnim.gameObject.SetActive (true);
					m_PlayAnim.SetFrame (5);
					m_PlayAnim.Play ();
					m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
					unlockLevelsLabel.gameObject.SetActive (false);
					noAdvertisementLabel.gameObject.SetActive (true);
					noInternetLabel.gameObject.SetActive (false);
				}
				m_PlayButtonStatechanged = false;
			}
		}

		#region window life cycle

		/// <summary>
		/// Starts the show.
		/// </summary>
		protected override void OnStartShow ()
		{
			StartCoroutine (IsLoaded ());
			m_PlayIcon.gameObject.SetActive (true);
			m_BuyLabel.gameObject.SetActive (false);
			m_BuyAnim.gameObject.SetActive (true);
			m_PlayAnim.gameObject.SetActive (false);
			m_BuyAnim.SetFrame (3);
			m_BuyAnim.Play ();
			m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;

			unlockLevelsLabel.gameObject.SetActive (true);
			noAdvertisementLabel.gameObject.SetActive (false);
			noInternetLabel.gameObject.SetActive (false);

			base.OnStartShow ();
		}

		/// <summary>
		/// Starts the hide.
		/// </summary>
		protected override void OnStartHide ()
		{
			// Save state.
			Player.I.Save ();
			// Player profile save.
			PlayerProfile.I.Save ();
			MetaMapManager.I.UpdateButtons ();

			base.OnStartHide ();
		}

		#endregion

		/// <summary>
		/// Enables the play button one frame after showing.
		/// </summary>
		private IEnumerator IsLoaded ()
		{
			yield return null;

			m_PlayButtonActive = true;
			m_PlayButtonStatechanged = true;
		}

		/// <summary>
		/// Raises the sKU data result event.
		/// </summary>
		/// <param name="_result">If set to <c>true</c> _result.</param>
		/// <param name="_products">Products.</param>
		public void OnProductsDataResult (bool _result, HashSet <string> _products)
		{
			if (_result)
			{
				m_BuyAnim.Stop ();
				m_BuyAnim.gameObject.SetActive (false);
				m_BuyLabel.gameObject.SetActive (true);
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
			else
			{
				m_BuyLabel.gameObject.SetActive (false);
				m_BuyAnim.gameObject.SetActive (true);
				m_BuyAnim.SetFrame (3);
				m_BuyAnim.Play ();
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
		}

		#region buttons processing

		/// <summary>
		/// Raises the button video click event.
		/// </summary>
		public void OnButtonVideo_Clicked ()
		{
			m_PlayButtonActive = false;
			m_PlayButtonStatechanged = true;
		}

		/// <summary>
		/// Raises the button buy click event.
		/// </summary>
		public void OnButtonBuy_Clicked ()
		{
			StartCoroutine (ShowLoading ());
			MetaMapManager.I.OnButtonBuy_Clicked ();
		}

		/// <summary>
		/// Raises the button close click event.
		/// </summary>
		public void OnButtonClose_Clicked ()
		{
			wqLocalSingletonBehaviour <wqSingleWindowManager>.Instance.wndManager.HideWnd (this, true, false);
		}

		/// <summary>
		/// Raises the game bought event.
		/// </summary>
		/// <param name="_result">If set to <c>true</c> _result.</param>
		public void OnGameBought (bool _result)
		{
			if (_result)
			{
				// Unlock all levels.
				for (int i = 0; i < 60; i ++)
				{
					Player.I.levelUnlock[i] = 1;
				}
				Player.I.isGameBought = true;
				// Close panel.
				wqLocalSingletonBehaviour <wqSingleWindowManager>.Instance.wndManager.HideWnd (this, true, false);
			}
			StopAllCoroutines ();
			StartCoroutine (HideLoading ());
		}

		/// <summary>
		/// Raises the video watched event.
		/// </summary>
		public void OnVideoWatched ()
		{
			// Unlock meta level.
			if (Player.I.MaxAvailableLevel <= 60)
			{
				Player.I.levelUnlock[Player.I.MaxAvailableLevel - 1] = 1;
			}
			// Set current level to opened last.
			Player.I.CurrentLevel = Player.I.MaxAvailableLevel;

			// Update map.
			MapLevelButton[] m_MapButtons = GameObject.FindObjectsOfType <MapLevelButton> ();
			if (m_MapButtons != null && m_MapButtons.Length > 0)
			{
				for (int i = 0; i < m_MapButtons.Length; i ++)
				{
					if (Player.I.RealLevel == m_MapButtons[i].levelNum)
					{
						m_MapButtons[i].HandleOnMapButtonUpdate ();
					}
				}
			}

			// Close panel.
			wqLocalSingletonBehaviour <wqSingleWindowManager>.Instance.wndManager.HideWnd (this, true, false);
		}

		/// <summary>
		/// Shows the loading.
		/// </summary>
		/// <returns>The loading.</returns>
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

		/// <summary>
		/// Hides the loading.
		/// </summary>
		/// <returns>The loading.</returns>
		private IEnumerator HideLoading ()
		{
			// Color to fade.
			float col = 1;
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

		public void onRewardedVideoLoaded ()
		{
			m_PlayButtonActive = true;
			m_PlayButtonStatechanged = true;
		}

		public void onRewardedVideoFailedToLoad ()
		{
			m_PlayButtonActive = false;
			m_PlayButtonStatechanged = true;
		}

		public void onRewardedVideoShown ()
		{
			m_VideoShown = true;
			m_VideoStateChanged = true;
		}

		public void onRewardedVideoFinished (int amount, string name)
		{
			m_VideoShown = false;
			m_VideoStateChanged = true;
			OnVideoWatched ();
		}

		public void onRewardedVideoClosed ()
		{
			m_VideoShown = false;
			m_VideoStateChanged = true;
		}

		#endregion
	}
}
