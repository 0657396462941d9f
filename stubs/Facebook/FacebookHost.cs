// Host-side control of the Facebook stand-in (no SDK counterpart): the account a login signs in with, an error
// for the next login, and what was asked. Only tests call it.
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookHost
	{
		internal static string[] account;
		internal static string nextLoginError;
		internal static int inits;
		internal static readonly List<string> scopesAsked = new List<string>();

		// The account that logins from now on answer with (the player approves them); FB.IsLoggedIn turns true
		// when such a login answers.
		public static void SignIn(string userId, string accessToken)
		{
			account = new[] { userId, accessToken };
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

		public static int Inits { get { return inits; } }
		public static IList<string> ScopesAsked { get { return scopesAsked.AsReadOnly(); } }

		// Signed out, no login answers pending, nothing recorded, FB not initialised.
		public static void Reset()
		{
			LoginAnswer.DropAll();
			SignOut();
			nextLoginError = null;
			inits = 0;
			scopesAsked.Clear();
			FB.initialized = false;
		}
	}
}
