// Stand-in for the App42 SDK's SocialService: linking a Facebook account is recorded (App42Server.FacebookLinks)
// and answered with a Social built from what was given; the friends of a linked user are those that the Facebook
// stand-in gives the account whose token was linked.
using System.Linq;
using Facebook;

namespace com.shephertz.app42.paas.sdk.csharp.social
{
	public class SocialService
	{
		public void LinkUserFacebookAccount(string userName, string accessToken, string appId, string appSecret, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				Social social = new Social(userName, accessToken, appId);
				App42Server.Record(social);
				return social;
			});
		}

		public void GetFacebookFriendsFromLinkUser(string userName, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				Social link = App42Server.FacebookLinks.LastOrDefault(l => l.GetUserName() == userName);
				if (link == null) throw new App42Exception("The user '" + userName + "' has no linked Facebook account.", storage.DocumentStore.BAD_REQUEST);
				Social social = new Social(userName, link.GetFacebookAccessToken(), link.GetFacebookAppId());
				foreach (string id in FacebookHost.FriendsOf(link.GetFacebookAccessToken())) social.GetFriendList().Add(new Social.Friends(null, id, true, null));
				return social;
			});
		}
	}
}
