// Stand-in for the App42 SDK's Timer response: the server's current time, as local time.
using System;

namespace com.shephertz.app42.paas.sdk.csharp.timer
{
	public class Timer
	{
		readonly DateTime currentTime;

		internal Timer(DateTime currentTime) { this.currentTime = currentTime; }

		public DateTime GetCurrentTime() { return currentTime; }
	}
}
