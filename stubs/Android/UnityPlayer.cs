// Stand-in for the Android player's Java class com.unity3d.player.UnityPlayer: the current activity, and
// UnitySendMessage, which plugins use to call a method by name on a GameObject found by name.
using UnityEngine;

namespace Android
{
	public static class UnityPlayer
	{
		public const string ClassName = "com.unity3d.player.UnityPlayer";

		static readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

		internal static object Answer(AndroidJavaObject self, string member, object[] args)
		{
			switch (member)
			{
			case "currentActivity":
				return activity;
			case "UnitySendMessage":
				UnitySendMessage((string)args[0], (string)args[1], (string)args[2]);
				return null;
			}
			return null;
		}

		// As on the device: the method gets the message string; an object that isn't there gets nothing.
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null)
			{
				Debug.LogWarning("UnitySendMessage: object " + gameObjectName + " not found");
				return;
			}
			go.SendMessage(methodName, message);
		}
	}
}
