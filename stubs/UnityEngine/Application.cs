// Stands in for the Unity engine: Application (an Android player), RuntimePlatform, SystemLanguage.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, Japanese = 22, Korean = 23
	}

	public sealed class Application
	{
		// Addresses given to OpenURL, in order (host side).
		public static readonly List<string> openedURLs = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }

		// GAME_DATA_DIR, or ~/.local/share/game-client.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share"), "game-client");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath
		{
			// On Android, Unity gives the path of the .apk file here; this stub gives the running
			// program's folder, with no trailing separator.
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerLoop.RequestQuit();
		}

		public static void LoadLevel(string name)
		{
			Debug.LogWarning("Application.LoadLevel(\"" + name + "\"): the engine's scene files are not here; nothing is loaded.");
		}

		/// <summary>
		/// This stub's body is empty, so no file is written; Unity saves a PNG of the screen to
		/// filename.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}
}
