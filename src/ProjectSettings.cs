/*
 * Sets up the application when it starts and reads launch options from StreamingAssets. At Awake
 * it fixes the frame rate, picks the cursor from the player's saved choice, and starts a
 * coroutine. The coroutine parses key=value lines from settings.txt, then waits for play.url to be
 * read. isInit is set to true only when the launch type check passes; otherwise messagePanel is
 * shown. When the object is destroyed it may open the loaded URL or start an external program.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using Random = UnityEngine.Random;

public class ProjectSettings : wqGlobalSingletonBehaviour<ProjectSettings> {

	public GameObject messagePanel;

	public bool isCheatEnabled = false;

	/// <summary>
	/// 1 or 2 lets start-up go on, 3 also needs play.url to load, and any other value shows
	/// messagePanel.
	/// </summary>
	public int typeOfLaunch = 1;

	public bool isTrophiesEnabled = true;

	public bool isPlayUrlPresent = false;

	public string url = "";

	public string copyright = "";

	public bool isIXVOTRA_build = false;

	public bool isGT_build = false;

	public bool isFGD_build = false;

	public bool showLocalizedGameName = false;

	public Texture2D cursorTexture;

	public bool isInit = false;

	public override void DoAwake ()
	{
		base.DoAwake ();

		Application.targetFrameRate = 60;

		// A null texture puts back the default system cursor.
		if (Player.I.SystemCursor) {
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		} else {
			Cursor.SetCursor (cursorTexture, Vector2.zero, CursorMode.Auto);
		}

		StartCoroutine (LoadSettings ());

	}

	IEnumerator LoadSettings() {

		string path = Path.Combine (Application.streamingAssetsPath, "settings.txt");

		string resStrings = "";
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (!path.Contains("://")){
				path = "file://" + path;
			}
			WWW www = new WWW(path);
			yield return www;
			
			resStrings = www.text;
		} else {
			resStrings = File.ReadAllText(path);
		}

		if(!string.IsNullOrEmpty(resStrings))
		{
			string[] curDataVal = resStrings.Split('\n');

			string curVal = "";
			
			for(int i=0;i<curDataVal.Length;i++)
			{
				// IndexOf gives -1 when a line has no '=', so Substring(0) keeps the whole line.
				// For example, "cheats = 1" gives "1", which makes isCheatEnabled true.
				curVal = curDataVal[i].Substring(curDataVal[i].IndexOf("=") + 1);
				curVal = curVal.Trim();

				// Keys are matched with Contains in this fixed order, so the first key found in a
				// line wins. Convert.ToInt32 throws on a value that is not numeric.
				if(curDataVal[i].Contains("launch_type")) {
					typeOfLaunch = Convert.ToInt32(curVal);
				}

				else if(curDataVal[i].Contains("cheats")) {
					isCheatEnabled = Convert.ToInt32(curVal) != 0;
				}

				else if(curDataVal[i].Contains("trophies")) {
					isTrophiesEnabled = Convert.ToInt32(curVal) != 0;
				}

				else if(curDataVal[i].Contains("copyright")) {
					copyright = curVal;
				}

				else if(curDataVal[i].Contains("IXVOTRA_build")) {
					isIXVOTRA_build = Convert.ToInt32(curVal) != 0;
				}

				else if(curDataVal[i].Contains("GT_build")) {
					isGT_build = Convert.ToInt32(curVal) != 0;
				}

				else if(curDataVal[i].Contains("FGD_build")) {
					isFGD_build = Convert.ToInt32(curVal) != 0;
				}

				else if(curDataVal[i].Contains("showLocalizedGameName")) {
					showLocalizedGameName = Convert.ToInt32(curVal) != 0;
				}
			}
		}

		// Waits for LoadUrl so that isPlayUrlPresent is known before the launch type check below.
		yield return StartCoroutine(LoadUrl ());

		if (typeOfLaunch == 1) {
			isInit = true;
		} else if (typeOfLaunch == 2) {
			isInit = true;
		}else if (typeOfLaunch == 3 && isPlayUrlPresent) {
			isInit = true;
		} else {
			messagePanel.SetActive (true);
		}
	}

	IEnumerator LoadUrl() {

		string path = Path.Combine (Application.streamingAssetsPath, "play.url");

		string resStrings = "";
		
		if (!path.Contains("://")){
			path = "file://" + path;
		}
		WWW www = new WWW(path);
		yield return www;

		// The file counts as present whenever WWW reports no error. The first line that contains
		// "URL" or "url" gives the address, and the search stops there.
		if (string.IsNullOrEmpty (www.error)) {
			isPlayUrlPresent = true;
			resStrings = www.text;
		}

		if(!string.IsNullOrEmpty(resStrings))
		{
			string[] curDataVal = resStrings.Split('\n');
			
			string curVal = "";
			
			for(int i=0;i<curDataVal.Length;i++)
			{
				curVal = curDataVal[i].Substring(curDataVal[i].IndexOf("=") + 1);
				curVal = curVal.Trim();
				
				if(curDataVal[i].Contains("URL") || curDataVal[i].Contains("url")) {
					url = curVal;
					Debug.Log ("url: " + curVal);
					break;
				}
			}
		}
	}

	public void OnExit_Click() {
		messagePanel.SetActive (false);
		Application.Quit ();
	}

	public override void DoDestroy ()
	{
		base.DoDestroy ();

		// The URL is opened only when the launch type is not 1, a URL was read, and play.url
		// loaded.
		if (typeOfLaunch != 1 && !string.IsNullOrEmpty (url) && isPlayUrlPresent) {
			Application.OpenURL(url);
		}

		if (isIXVOTRA_build) {
			// The program's path is relative to the data folder, and it is started only if the
			// file exists.
			string openFileName = Application.dataPath + "/../fscommand/wgame.exe";
			
			if (File.Exists(openFileName)) {
				System.Diagnostics.Process.Start(openFileName);
			}
		}
	}
}
