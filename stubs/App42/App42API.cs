// Stand-in for the App42 SDK's App42API: keys (kept, not checked), the logged-in user, and the timer and push services.
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using com.shephertz.app42.paas.sdk.csharp.timer;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public static class App42API
	{
		internal static string apiKey;
		internal static string secretKey;
		internal static string loggedInUser;

		public static void Initialize(string apiKey, string secretKey)
		{
			App42API.apiKey = apiKey;
			App42API.secretKey = secretKey;
		}

		public static void SetLoggedInUser(string userName) { loggedInUser = userName; }

		public static string GetLoggedInUser() { return loggedInUser; }

		public static TimerService BuildTimerService() { return new TimerService(); }

		public static PushNotificationService BuildPushNotificationService() { return new PushNotificationService(); }
	}
}
