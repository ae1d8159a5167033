/*
 * Keeps a greeting label showing the localized hello text followed by the selected profile id. It
 * refreshes on Player's selection-change event from Awake until the object is destroyed, and a
 * null id shows the greeting alone.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class WelcomeLabel : MonoBehaviour 
	{
		public tk2dTextMesh label;

		private void Awake()
		{
			Player.Instance.event_selectedIdChanged += UpdateLabel;
			UpdateLabel(Player.Instance.SelectedId);
		}

		private void OnDestroy()
		{
			Player.Instance.event_selectedIdChanged -= UpdateLabel;
		}

		private void UpdateLabel(string id)
		{
			string caption = LocalizationManager.GetLocalizedString("title_txt_hello");
			if (id != null)
				caption = caption + id;
			
			label.text = caption;
		}
	}
}
