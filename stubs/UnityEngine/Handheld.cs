// Stand-in for UnityEngine.Handheld: the device's activity indicator and vibration, which do nothing here.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}
