// Stand-in for UnityEngine.Application: level requests (recorded for the host, which builds the scene's
// objects), the loaded level's name, and OpenURL (recorded).
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name, false); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Host.LevelName(index), false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLevel(Host.LevelName(index), true); }

		public static void OpenURL(string url) { Host.urlsOpened.Add(url); }
	}
}
