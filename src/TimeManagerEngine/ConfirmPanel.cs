/*
 * Yes/no dialog whose title, body and button actions come from GUIPanelsParams. The text is copied
 * in each time the window starts showing, and Return and Escape act as the two buttons.
 */
using UnityEngine;
using elrorel;

namespace TimeManagerEngine
{
	public class ConfirmPanel : wqWindowCustomClip
    {
        #region Fields
        [SerializeField]
        private tk2dTextMesh textTitle;

        [SerializeField]
        private tk2dTextMesh textBody;
		#endregion Fields

		#region Methods
		protected override void OnStartShow()
        {
            textTitle.text = GUIPanelsParams.confirmTitle;
            textTitle.Commit();
            textBody.text = GUIPanelsParams.confirmBody;
            textBody.Commit();

            base.OnStartShow();
        }

        /// <summary>
        /// Checked every frame while active, so a key press acts like the matching button click.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                OnButtonClick_Yes();
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnButtonClick_No();
            }
        }

        public void OnButtonClick_Yes()
        {
            // A set callback runs instead of the hide, and the panel stays open unless the
            // callback closes it. Only without a callback does the panel hide itself.
            if (GUIPanelsParams.OnConfirmYes != null)
            {
                GUIPanelsParams.OnConfirmYes();
                return;
            }
            wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.HideWnd(this, true, false);
        }

        public void OnButtonClick_No()
        {
            if (GUIPanelsParams.OnConfirmNo != null)
            {
                GUIPanelsParams.OnConfirmNo();
                return;
            }
            wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.HideWnd(this, true, false);
        }
		#endregion Methods
	}
}
