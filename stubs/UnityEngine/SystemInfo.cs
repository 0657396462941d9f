// Stand-in for UnityEngine.SystemInfo: a device id and model that stay the same on this machine.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				uint h = 2166136261;
				foreach (char c in Environment.MachineName) h = (h ^ c) * 16777619;
				return h.ToString("x8") + "0000stand0in";
			}
		}
		public static string deviceModel { get { return "StandIn Device"; } }
	}
}
