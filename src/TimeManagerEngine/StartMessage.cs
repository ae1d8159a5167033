/*
 * A start-of-level message window whose OK button and hide both set game time scale back to 1.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class StartMessage : wqWindowCustomClip 
	{
		public GameObject startTextMobile;
		public GameObject startTextPc;

		void OnEnable ()
		{
		}

		public void OnButtonOk_Click()
		{
			// When the window manager has windows in its containers, the window closes through it.
			// Otherwise it just deactivates itself and resumes time directly.
			if (!wqLocalSingletonBehaviour<GameGUIManager>.I.windowManager.isContainersEmpty())
				wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
			else
			{
				gameObject.SetActive(false);
				wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1;
			}
		}

		protected override void OnStartHide()
		{
			base.OnStartHide();
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1;
		}
	}
}
