// Stand-in for UnityEngine.Debug: the log, kept for the host and printed only when it asks.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Log("Log", message); }
		public static void Log(object message, Object context) { Host.Log("Log", message); }
		public static void LogWarning(object message) { Host.Log("Warning", message); }
		public static void LogWarning(object message, Object context) { Host.Log("Warning", message); }
		public static void LogException(Exception e) { Host.Log("Exception", e); }
	}
}
