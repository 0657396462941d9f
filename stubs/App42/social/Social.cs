// Stand-in for the App42 SDK's Social response: the linked user and Facebook token and app id, and the user's Facebook
// friends (id only) when friends were asked for; no status, Twitter or LinkedIn data.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.social
{
	public class Social
	{
		public class Friends
		{
			readonly string name;
			readonly string id;
			readonly bool installed;
			readonly string picture;

			internal Friends(string name, string id, bool installed, string picture)
			{
				this.name = name;
				this.id = id;
				this.installed = installed;
				this.picture = picture;
			}

			public string GetName() { return name; }
			public string GetId() { return id; }
			public bool GetInstalled() { return installed; }
			public string GetPicture() { return picture; }
		}

		readonly string userName;
		readonly string facebookAccessToken;
		readonly string facebookAppId;
		readonly IList<Friends> friendList = new List<Friends>();

		internal Social(string userName, string facebookAccessToken, string facebookAppId)
		{
			this.userName = userName;
			this.facebookAccessToken = facebookAccessToken;
			this.facebookAppId = facebookAppId;
		}

		public string GetUserName() { return userName; }
		public string GetStatus() { return null; }
		public string GetFacebookAccessToken() { return facebookAccessToken; }
		public string GetFacebookAppId() { return facebookAppId; }
		public IList<Friends> GetFriendList() { return friendList; }
		public string GetTwitterAccessToken() { return null; }
		public string GetTwitterConsumerKey() { return null; }
		public string GetLinkedinAccessToken() { return null; }
		public string GetLinkedinApiKey() { return null; }
	}
}
