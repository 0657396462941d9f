// Stand-in for the App42 SDK's App42Exception: a failed call, with its App42 code (0: no connection).
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public class App42Exception : Exception
	{
		readonly int appErrorCode;

		public App42Exception(string message, int appErrorCode) : base(message)
		{
			this.appErrorCode = appErrorCode;
		}

		public int GetAppErrorCode() { return appErrorCode; }
	}
}
