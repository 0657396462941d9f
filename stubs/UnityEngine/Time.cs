// Stand-in for UnityEngine.Time: the clock the host advances frame by frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		/// <summary>
		/// Unity has no such call; here it puts the clock back to its starting values.
		/// </summary>
		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			fixedTime = 0f;
			frameCount = 0;
			levelLoadTime = 0f;
			timeScale = 1f;
		}
	}
}
