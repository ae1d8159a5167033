/*
 * Credits window whose Ok button swaps the single window manager back to the settings panel.
 */
namespace TimeManagerEngine
{
	public class CreditsPanel : elrorel.wqWindowCustomClip
	{
        #region Methods
        public void OnButtonOk_Clicked()
        {
            elrorel.wqLocalSingletonBehaviour<elrorel.wqSingleWindowManager>.Instance.wndManager.ChangeWndTo("SettingsPanel", true, true, true);
        }
        #endregion Methods
    }
}
