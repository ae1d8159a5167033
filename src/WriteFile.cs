/*
 * Copies a bundled file from StreamingAssets into a user folder. The public SaveClip and SaveArt
 * set the shared static folder and content type, then call Save. Save searches the Music or Art
 * subfolder recursively for the first file whose name starts with the given name, and copies it,
 * overwriting any existing file, into the given path or one chosen by GetPath. The copy runs on a
 * worker task. Because these statics are shared, one save's settings must stay unchanged until its
 * task has read them.
 */
using System.Threading.Tasks;
using System.IO;
using UnityEngine;
using System;
using Microsoft.Win32;

public class WriteFile : MonoBehaviour
{
	/// <summary>
	/// Subfolder under StreamingAssets, either /Music or /Art, set by the public save methods.
	/// </summary>
	static string folder = "";
	static string sourceFileName = "";
	static string destFileName = "";

	/// <summary>
	/// Selects the Windows target folder in GetPath.
	/// </summary>
	private static ContentType contentType;
	private enum ContentType
	{
		Art,
		Audio
	}

	public static async Task<bool> SaveClip(string name)
	{
		contentType = ContentType.Audio;
		folder = "/Music";
		return await Save(name).ConfigureAwait(false);
	}

	public static async Task<bool> SaveClip(string name, string path)
	{
		contentType = ContentType.Audio;
		folder = "/Music";
		return await Save(name, path).ConfigureAwait(false);
	}

	public static async Task<bool> SaveArt(string name, string path)
	{
		folder = "/Art";
		contentType = ContentType.Art;
		return await Save(name, path).ConfigureAwait(false);
	}

	public static async Task<bool> SaveArt(string name)
	{
		folder = "/Art";
		contentType = ContentType.Art;
		return await Save(name).ConfigureAwait(false);
	}

	static async Task<bool> Save(string name, string path)
	{
		Task t = new Task(() =>
		{
			sourceFileName = Application.streamingAssetsPath;

			DirectoryInfo dirInf = new DirectoryInfo(sourceFileName + folder);
			// This is a prefix match: a name "intro" also matches "intro2.mp3", and only the first
			// result is copied.
			FileInfo[] files = dirInf.GetFiles(name + "*", SearchOption.AllDirectories);

			destFileName = path;
			// Keeps the source file name and overwrites an existing file at the target.
			File.Copy(files[0].FullName, destFileName + "/" + files[0].Name, true);
		});
		t.Start();
		// Awaiting WhenAny waits for the copy to end without rethrowing its exception, and the
		// method returns true only when the copy did not fail. The awaits here and in the public
		// methods do not resume on the caller's context, so a caller may block on the result.
		await Task.WhenAny(t).ConfigureAwait(false);
		return !t.IsFaulted;
	}


	static async Task<bool> Save(string name)
	{
		Task t = new Task(() =>
		{
			sourceFileName = Application.streamingAssetsPath;

			DirectoryInfo dirInf = new DirectoryInfo(sourceFileName + folder);
			FileInfo[] files = dirInf.GetFiles(name + "*", SearchOption.AllDirectories);

			destFileName = GetPath();
			File.Copy(files[0].FullName, destFileName + "/" + files[0].Name, true);
		});
		t.Start();
		
		await Task.WhenAny(t).ConfigureAwait(false);
		return !t.IsFaulted;
	}

	static string GetPath()
	{
		string path = "";

		// On Windows, audio goes to My Music and art goes to My Pictures.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (contentType == ContentType.Audio)
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			}
			else if (contentType == ContentType.Art)
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}
		}

		// macOS and Linux both use the downloads folder from getDownloadFolderPath, for either
		// content type.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			return getDownloadFolderPath();
		}

		if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor)
		{
			return getDownloadFolderPath();
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			return GetAndroidInternalFilesDir();
		}

		// All other platforms reach this line.
		return path;
	}

	/// <summary>
	/// On Android only, returns the first directory in this fixed list that exists, checked in
	/// order; otherwise it returns an empty string.
	/// </summary>
	public static string GetAndroidInternalFilesDir()
	{
		string[] potentialDirectories = new string[]
		{
			"/storage/Download",
			"/sdcard/Download",
			"/storage/emulated/0/Download",
			"/mnt/sdcard/Download",
			"/storage/sdcard0/Download",
			"/storage/sdcard1/Download"
		};

		if (Application.platform == RuntimePlatform.Android)
		{
			for (int i = 0; i < potentialDirectories.Length; ++i)
			{
				if (Directory.Exists(potentialDirectories[i]))
				{
					return potentialDirectories[i];
				}
			}
		}

		return "";
	}

	public static string getHomePath()
	{
		// Unix-reported systems read HOME; all others join the home drive and home path variables.
		if (Environment.OSVersion.Platform == PlatformID.Unix)
		{
			return Environment.GetEnvironmentVariable("HOME");
		}

		return Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
	}

	public static string getDownloadFolderPath()
	{
		if (Environment.OSVersion.Platform == PlatformID.Unix)
		{
			return Path.Combine(getHomePath(), "Downloads");
		}
		else
		{
			// Reads a named value from the current user's Explorer shell folders registry key and
			// converts it to a string.
			return Convert.ToString(
				Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "{374DE290-123F-4565-9164-39C4925E467B}",
					String.Empty));
		}
	}
}
