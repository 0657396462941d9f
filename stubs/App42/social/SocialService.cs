// Stand-in for the App42 SDK's SocialService: linking a Facebook account is recorded (App42Server.FacebookLinks)
// and answered with a Social built from what was given.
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
	}
}
