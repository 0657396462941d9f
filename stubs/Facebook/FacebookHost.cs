// Host-side control of the Facebook stand-in (no SDK counterpart): the account a login signs in with, its friends,
// and an error for the next login. Only tests call it.
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookHost
	{
		internal static string[] account;
		static string[] friendIds = new string[0];
		internal static string nextLoginError;

		// The account that logins from now on answer with (the player approves them), with its Facebook friends' user
		// ids; FB.IsLoggedIn turns true when such a login answers.
		public static void SignIn(string userId, string accessToken, params string[] friends)
		{
			account = new[] { userId, accessToken };
			friendIds = friends;
		}

		// The friends of the signed-in account whose access token this is; none for any other token.
		internal static string[] FriendsOf(string accessToken)
		{
			return account != null && account[1] == accessToken ? friendIds : new string[0];
		}

		// Logins answer "not logged in" again, and the session ends.
		public static void SignOut()
		{
			account = null;
			FB.loggedIn = false;
			FB.userId = FB.accessToken = "";
		}

		// The next login answers this error text (and signs no one in).
		public static void FailNextLogin(string error)
		{
			nextLoginError = error;
		}

		// Signed out, no login answers pending, FB not initialised.
		public static void Reset()
		{
			LoginAnswer.DropAll();
			SignOut();
			nextLoginError = null;
			FB.initialized = false;
		}
	}
}
