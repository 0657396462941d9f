/*
 * Sends error and debug messages to the App42 log service. getInstance creates the single instance
 * and sets its keys on first use. Each message builds a LogService and sends it with a CallBack
 * that ignores both success and failure.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.log;

public class SendLog
{
	private ServiceAPI sp;
	
	/// <summary>
	/// The constructor is protected, so instances come from getInstance, which also runs setKeys.
	/// </summary>
	protected SendLog()
	{
	}
	
	private static SendLog instance = null;
	public static SendLog getInstance()
	{
		if(instance == null)
		{
			instance = new SendLog();
			instance.setKeys();
		}
		
		return instance;
	}
	
	private void setKeys()
	{
		sp = new ServiceAPI("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
	}
	
	public void error(string msg)
	{
		LogService logService = sp.BuildLogService();
		logService.Error (msg, "Error", new CallBack ());
	}
	
	public void debug(string msg)
	{
		LogService logService = sp.BuildLogService();
		logService.Debug (msg, "Debug", new CallBack ());
	}
	
	public class CallBack : App42CallBack
	{
		public void OnException(Exception ex) {
		}

		public void OnSuccess(object response) {
		}
	}
}
