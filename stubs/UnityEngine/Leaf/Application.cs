// Stand-in for Unity's Application, Screen, RuntimePlatform and SystemLanguage (not Unity): an Android phone, 1280x720, English.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, Android = 11 }

	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		static string dataPath;
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool quitRequested;
		public static string lastURL;

		public static string persistentDataPath
		{
			get
			{
				string p = dataPath ?? Path.Combine(AppContext.BaseDirectory, "data");
				Directory.CreateDirectory(p);
				return p;
			}
			set { dataPath = value; }
		}

		/// <summary>
		/// No file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Engine.Log?.Invoke("CaptureScreenshot " + filename); }

		public static void OpenURL(string url)
		{
			// The URL is only recorded, unlike Unity, which opens it.
			lastURL = url;
			Engine.Log?.Invoke("OpenURL " + url);
		}

		public static void Quit()
		{
			// Only a flag is set, unlike Unity, which ends the player.
			quitRequested = true;
			Engine.Log?.Invoke("Application.Quit");
		}

		internal static void ResetState()
		{
			quitRequested = false;
			lastURL = null;
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;

		/// <summary>
		/// The fullscreen and refresh-rate arguments are ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void ResetState()
		{
			width = 1280;
			height = 720;
		}
	}
}
