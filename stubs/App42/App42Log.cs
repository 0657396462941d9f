// Stand-in for the App42 SDK's App42Log: with debug on, Console lines go to the engine's Debug.Log.
namespace com.shephertz.app42.paas.sdk.csharp
{
	public static class App42Log
	{
		internal static bool debug;

		public static void SetDebug(bool debug) { App42Log.debug = debug; }

		public static void Console(string message)
		{
			if (debug) UnityEngine.Debug.Log(message);
		}
	}
}
