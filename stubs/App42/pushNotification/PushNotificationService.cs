// Stand-in for the App42 SDK's PushNotificationService: a stored device token is recorded (App42Server.DeviceTokens)
// and answered with its record.
namespace com.shephertz.app42.paas.sdk.csharp.pushNotification
{
	public class PushNotificationService
	{
		public void StoreDeviceToken(string userName, string deviceToken, string deviceType, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				App42Server.DeviceToken token = new App42Server.DeviceToken { userName = userName, deviceToken = deviceToken, deviceType = deviceType };
				App42Server.Record(token);
				return token;
			});
		}
	}
}
