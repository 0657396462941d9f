// Stand-in for the Facebook SDK's FB: init completes at once; a login answers on the next frame (as the login
// dialog answers after the call, not within it) with the account that the host signed in (FacebookHost.SignIn),
// else as not logged in, or with the error the host set for it.
using System.Text.Json;

namespace Facebook
{
	public static class FB
	{
		internal static bool initialized;
		internal static bool loggedIn;
		internal static string userId = "";
		internal static string accessToken = "";

		public static bool IsLoggedIn { get { return loggedIn; } }
		public static string UserId { get { return userId; } }
		public static string AccessToken { get { return accessToken; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			FBResult result;
			if (!initialized)
			{
				result = new FBResult("", "FB.Login called before FB.Init");
			}
			else if (FacebookHost.nextLoginError != null)
			{
				result = new FBResult("", FacebookHost.nextLoginError);
				FacebookHost.nextLoginError = null;
			}
			else if (FacebookHost.account != null)
			{
				string[] account = FacebookHost.account;
				result = new FBResult("{\"is_logged_in\":true,\"user_id\":" + JsonSerializer.Serialize(account[0]) + ",\"access_token\":" + JsonSerializer.Serialize(account[1]) + "}", null);
				result.account = account;
			}
			else
			{
				result = new FBResult("{\"is_logged_in\":false}", null);
			}
			LoginAnswer.Next(result, callback);
		}
	}
}
