// Stand-in for the App42 SDK's App42CallBack: the answer to every service call, given at once on the caller's thread.
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception exception);
	}
}
