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
		public static void LogError(object message) { Host.Log("Error", message); }
		public static void LogError(object message, Object context) { Host.Log("Error", message); }
		public static void LogException(Exception e) { Host.Log("Exception", e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
