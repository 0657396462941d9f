// Stand-in for the App42 SDK's LogService: each message is recorded (App42Server.Logs) and answered with its record.
namespace com.shephertz.app42.paas.sdk.csharp.log
{
	public class LogService
	{
		public void Error(string message, string module, App42CallBack callBack) { Send(message, module, "ERROR", callBack); }

		public void Debug(string message, string module, App42CallBack callBack) { Send(message, module, "DEBUG", callBack); }

		static void Send(string message, string module, string level, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				App42Server.LogEntry entry = new App42Server.LogEntry { message = message, module = module, level = level };
				App42Server.Record(entry);
				return entry;
			});
		}
	}
}
