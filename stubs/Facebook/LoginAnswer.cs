// Part of the Facebook stand-in (no SDK counterpart): carries a login's answer over to the next frame, on an
// object of its own that outlives level loads and goes once it has answered; the session starts then.
using UnityEngine;

namespace Facebook
{
	internal class LoginAnswer : MonoBehaviour
	{
		FBResult result;
		FacebookDelegate callback;

		internal static void Next(FBResult result, FacebookDelegate callback)
		{
			GameObject go = new GameObject("Facebook login answer");
			DontDestroyOnLoad(go);
			LoginAnswer a = go.AddComponent<LoginAnswer>();
			a.result = result;
			a.callback = callback;
		}

		internal static void DropAll()
		{
			foreach (LoginAnswer a in FindObjectsOfType<LoginAnswer>())
			{
				a.result = null;
				Destroy(a.gameObject);
			}
		}

		void Update()
		{
			Destroy(gameObject);
			if (result == null) return;
			FBResult r = result;
			result = null;
			if (r.account != null)
			{
				FB.loggedIn = true;
				FB.userId = r.account[0];
				FB.accessToken = r.account[1];
			}
			if (callback != null) callback(r);
		}
	}
}
