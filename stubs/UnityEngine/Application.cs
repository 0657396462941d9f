// Stand-in for UnityEngine.Application: level requests (recorded for the host, which builds the scene's
// objects), the loaded level's name, and OpenURL (recorded).
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Host.LevelIndex(loadedLevelName); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public static void LoadLevel(string name) { Engine.RequestLevel(name, false); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Host.LevelName(index), false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLevel(Host.LevelName(index), true); }

		public static void OpenURL(string url) { Host.urlsOpened.Add(url); }
		public static void Quit() { Host.quitAsked = true; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
