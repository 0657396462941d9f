// Stand-in for the App42 SDK's TimerService: GetCurrentTime answers a Timer holding the server clock (App42Server.clock).
namespace com.shephertz.app42.paas.sdk.csharp.timer
{
	public class TimerService
	{
		public void GetCurrentTime(App42CallBack callBack)
		{
			App42Server.Call(callBack, () => new Timer(App42Server.Now()));
		}
	}
}
