/// <summary>
/// Содержит статические параметры для заполнения элеметов GUI панелей
/// </summary>
public static class GUIPanelsParams
{
	public delegate void PanelButtonClick();

	public static string confirmTitle = "";
	
	public static string confirmBody = "";
	
	public static PanelButtonClick OnConfirmYes = null;
	
	public static PanelButtonClick OnConfirmNo = null;

	public static string messageTitle = "";
	
	public static string messageBody = "";

	public static PanelButtonClick OnMessageOk = null;
}
