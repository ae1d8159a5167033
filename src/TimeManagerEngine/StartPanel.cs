/*
 * Fills the level start window each time it is enabled. It sets the goal title, the level
 * description, a world picture and music chosen by level band, and one row per active task. OK
 * closes the window and shows the game panel.
 */
namespace TimeManagerEngine
{
	public class StartPanel : wqWindowCustomClip 
	{
		public tk2dTextMesh textTitle;
		public tk2dTextMesh startLevelText;
		public tk2dSpriteCollectionData startPicturesAtlas;
		public tk2dBaseSprite startPictureSprite;

		public tk2dTextMesh[] tasks;

		void OnEnable()
		{
			int realLvl = Player.Instance.RealLevel;

			if (realLvl <= 0)
			{
				// Levels at 0 or below use the secret header with realLvl + 10, so level 0 shows
				// 10 and level -3 shows 7.
				textTitle.text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header_secret"), realLvl + 10);
			}
			else
			{
				textTitle.text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header"), realLvl);
			}

			// The key uses a two-digit level, so level 7 reads "start_txt_level07".
			startLevelText.text = LocalizationManager.GetLocalizedString("start_txt_level" + Player.Instance.RealLevel.ToString("00"));

			textTitle.Commit();
			startLevelText.Commit();

			string spriteName;


			// Bands run 10 or below, 11–20, 21–30, 31–40 and 41–60. Levels above 60 reuse the
			// first world picture and music.
			if (Player.I.RealLevel <= 10)
			{
				spriteName = "sp_world01";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_01);
			}
			else if (Player.I.RealLevel <= 20)
			{
				spriteName = "sp_world02";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_02);
			}
			else if (Player.I.RealLevel <= 30)
			{
				spriteName = "sp_world03";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_03);
			}
			else if (Player.I.RealLevel <= 40)
			{
				spriteName = "sp_world04";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_04);
			}
			else if (Player.I.RealLevel <= 60)
			{
				spriteName = "sp_world05";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_05);
			}
			else
			{
				spriteName = "sp_world01";
				wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_01);
			}

			startPictureSprite.SetSprite(startPicturesAtlas, spriteName);

			// The loop runs over the task types, so tasks must have at least that many entries.
			// Every row is hidden first and shown again only for a type other than NONE, with its
			// amount in brackets, such as "(5)".
			for (i = 0; i < wqLocalSingletonBehaviour<TaskManager>.Instance.taskType.Length; i++)
			{
				tasks[i].gameObject.transform.parent.gameObject.SetActive(false);

				if (wqLocalSingletonBehaviour<TaskManager>.Instance.taskType[i] != (int)TaskType.NONE)
				{
					tasks[i].text =
						LocalizationManager.GetLocalizedString(GameConsts.TaskToString(wqLocalSingletonBehaviour<TaskManager>.Instance.taskType[i]))
						+ " (" + wqLocalSingletonBehaviour<TaskManager>.Instance.taskAmount[i] + ")"
						;
					tasks[i].Commit();
					tasks[i].gameObject.transform.parent.gameObject.SetActive(true);
				}
			}
		}

		public void OnButtonOk_Click()
		{
			wqLocalSingletonBehaviour<GameGUIManager>.Instance.windowManager.HideWnd(this, true, false);
			// The window is hidden before the game panel is shown.
			wqLocalSingletonBehaviour<GameGUIManager>.Instance.ShowGamePanel();
		}

		/// <summary>
		/// Loop index for the task rows, kept as a field.
		/// </summary>
		private int i;
	}
}
