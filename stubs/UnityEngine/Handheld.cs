// Stand-in for UnityEngine.Handheld: the device's activity indicator, kept as shown or not (Host.ActivityIndicator).
namespace UnityEngine
{
	public static class Handheld
	{
		internal static bool indicator;
		public static void StartActivityIndicator() { indicator = true; }
		public static void StopActivityIndicator() { indicator = false; }
	}
}
