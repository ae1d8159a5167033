/*
 * Renders one level's background into the shared render texture. StartCreatingTexture runs a
 * coroutine that sets the game time scale to 0 and reads the current level's JSON from streaming
 * assets. It passes the grid cells and environment objects to HexGrid and EnvironmentManager.
 * After a one-second wait it renders backTextureCamera once into BackgroundRenderTexture's texture
 * and then detaches and disables the camera. The coroutine never restores the time scale.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
	public class BackTextureManager : wqLocalSingletonBehaviour<BackTextureManager>
	{
		public Camera backTextureCamera;
		public tk2dCamera backTK2dCamera;

		LDLevel levelData = new LDLevel();

		public void StartCreatingTexture()
		{
			StartCoroutine(Loading());
		}

		IEnumerator Loading()
		{
			AppTimer.I.gameTimeScale = 0f;

			string levelPath = "";
			string json = "";

				// The file name pads the level to two digits, e.g. level 7 gives
				// Levels/level_07.txt.
				levelPath = System.IO.Path.Combine(Application.streamingAssetsPath, string.Format("Levels/level_"+Player.I.CurrentLevel.ToString("D2")+".txt"));
		
					if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					if(!levelPath.Contains("://"))
					{
						levelPath = "file://"+levelPath;
					}

					WWW www = new WWW (levelPath);
					yield return www;
					json = www.text;
				}else
				{
					json = File.ReadAllText(levelPath);
				}

			levelData.Clear();
			LoadLevel(json);

			yield return new WaitForSeconds(1f);
			
			backTextureCamera.targetTexture = BackgroundRenderTexture.I.backRTexture;
			
			backTextureCamera.gameObject.SetActive(true);
			
			// Rendering waits for the end of the frame after activating the camera; the camera is
			// disabled right after its single manual Render.
			yield return new WaitForEndOfFrame();
			
			backTextureCamera.Render();
			backTextureCamera.gameObject.SetActive(false);
			backTextureCamera.targetTexture = null;
		}

		private void LoadLevel(string json)
		{
			levelData = JsonConvert.DeserializeObject<LDLevel> (json);

			HexGrid.I.LoadData (levelData.grid_cells);

			EnvironmentManager.I.LoadData (levelData.env_objects);
		}
	}
}
