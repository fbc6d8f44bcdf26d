// Stand-in of the engine: Application (level loading through the host's scene registry, Quit) and Screen.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static bool webSecurityEnabled
		{
			get { return false; }
		}

		public static string webSecurityHostUrl
		{
			get { return ""; }
		}

		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		/// <summary>Loads the level at the end of this frame, through the scenes the host registered.</summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLoadLevel(index);
		}

		/// <summary>Sends OnApplicationQuit, saves PlayerPrefs and stops the host loop.</summary>
		public static void Quit()
		{
			Engine.Quit();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static bool lockCursor { get; set; }

		public static bool showCursor { get; set; }
	}
}
