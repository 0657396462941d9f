// Stand-in for the App42 SDK's ServiceAPI: builds the storage, social and log services (keys kept, not checked).
using com.shephertz.app42.paas.sdk.csharp.log;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public class ServiceAPI
	{
		public ServiceAPI(string apiKey, string secretKey)
		{
		}

		public StorageService BuildStorageService() { return new StorageService(); }

		public SocialService BuildSocialService() { return new SocialService(); }

		public LogService BuildLogService() { return new LogService(); }
	}
}
