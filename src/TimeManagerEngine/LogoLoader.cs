/*
 * Loads a PNG named by nameLogo from the Localization folder under StreamingAssets and, at
 * startup, sets it as the main texture of logoRender's material.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace TimeManagerEngine
{
	public class LogoLoader : MonoBehaviour 
	{
		public MeshRenderer logoRender;
		public string nameLogo;
		private IEnumerator Start() 
		{
			
			string sPath= System.IO.Path.Combine(Application.streamingAssetsPath, "Localization/" + nameLogo + ".png");
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (!sPath.Contains("://"))
				{
					// Отсутствует схема, добавляем стандартную для файловой системы.
					sPath = "file://" + sPath;
				}
			
				WWW request = new WWW(sPath);
				yield return request;
			
				logoRender.material.mainTexture = request.texture;				
			}
			else
			{
				// The 4x4 size is only a starting value, because LoadImage resizes the texture to
				// the PNG's own dimensions.
				Texture2D myTexture = new Texture2D(4, 4);
				
				FileStream fs = new FileStream (sPath, FileMode.Open, FileAccess.Read);
				byte[] data = new byte[fs.Length];
				fs.Read(data, 0, (int)fs.Length);
				fs.Close();
				myTexture.LoadImage(data);
			
				logoRender.material.mainTexture = myTexture;				
			}
		}
	}
}
