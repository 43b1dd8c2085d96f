// Stand-in for UnityEngine.Application: paths, platform, level loading, quit and URLs.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static void Reset() { targetFrameRate = -1; }

		public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(EngineLoop.ProjectRoot, "StreamingAssets"); } }
		/// <summary>
		/// isEditor is always false here; in Unity it is true when the game runs inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always Android here, whatever the host runs on; Unity reports the platform it actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		/// Destroys the scene (but DontDestroyOnLoad objects) at the end of the frame and has the host build the named one.
		public static void LoadLevel(string name) { Queue(name, false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Queue(index.ToString(), false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Queue(index.ToString(), true); }
		static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation();
			EngineLoop.s_aPendingLevels.Add((name, additive, op));
			return op;
		}

		public static void Quit() { EngineLoop.QuitRequested = true; }
		/// <summary>
		/// Only records the address for the host to read; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { EngineLoop.OpenedURLs.Add(url); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
}
