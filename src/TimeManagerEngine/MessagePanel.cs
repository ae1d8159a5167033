/*
 * One-button message window whose title and body are copied from GUIPanelsParams at each show.
 */
using UnityEngine;
using elrorel;

namespace TimeManagerEngine
{
	public class MessagePanel : wqWindowCustomClip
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
            textTitle.text = GUIPanelsParams.messageTitle;
            textTitle.Commit();
            textBody.text = GUIPanelsParams.messageBody;
            textBody.Commit();

            base.OnStartShow();
        }

        public void OnButtonClick_Ok()
        {
            // A set OnMessageOk callback replaces the default hide, and the panel stays open
            // unless the callback closes it.
            if (GUIPanelsParams.OnMessageOk != null)
            {
                GUIPanelsParams.OnMessageOk();
                return;
            }
            wqLocalSingletonBehaviour<MainMenuManager>.Instance.windowManager.HideWnd(this, true, false);
        }

		#endregion Methods
	}
}
