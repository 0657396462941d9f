// Stand-in for the App42 push plugin's Java class com.shephertz.app42.android.pushservice.App42PushService:
// one instance per app; registering for notifications makes up the device's token from the project number
// and the device id and sends it back through UnitySendMessage. Host side: what was registered, and Notify.
using UnityEngine;

namespace Android
{
	public static class App42PushService
	{
		public const string ClassName = "com.shephertz.app42.android.pushservice.App42PushService";

		static AndroidJavaObject instance;
		static string callbackMethod;

		// The project number set, the object and method the token went to, and the token; null until then.
		public static string ProjectNo { get; private set; }
		public static string RegisteredObject { get; private set; }
		public static string RegistrationMethod { get; private set; }
		public static string DeviceToken { get; private set; }

		internal static object Answer(AndroidJavaObject self, string member, object[] args)
		{
			switch (member)
			{
			case "instance":
				if (instance == null) instance = new AndroidJavaObject(ClassName);
				return instance;
			case "setProjectNo":
				ProjectNo = (string)args[0];
				return null;
			case "registerForNotification":
				Register((string)args[0], (string)args[1], (string)args[2]);
				return null;
			}
			return null;
		}

		// The token this device gets for a project number.
		public static string TokenFor(string projectNo)
		{
			return "gcm:" + projectNo + ":" + SystemInfo.deviceUniqueIdentifier;
		}

		static void Register(string callbackMethod, string gameObjectName, string registrationMethod)
		{
			App42PushService.callbackMethod = callbackMethod;
			RegisteredObject = gameObjectName;
			RegistrationMethod = registrationMethod;
			// Without a project number there is nothing to register with.
			if (string.IsNullOrEmpty(ProjectNo)) return;
			DeviceToken = TokenFor(ProjectNo);
			UnityPlayer.UnitySendMessage(gameObjectName, registrationMethod, DeviceToken);
		}

		// A notification arriving: its message goes to the callback method named at registration. False if none was.
		public static bool Notify(string message)
		{
			if (RegisteredObject == null || callbackMethod == null) return false;
			UnityPlayer.UnitySendMessage(RegisteredObject, callbackMethod, message);
			return true;
		}

		public static void Reset()
		{
			instance = null;
			callbackMethod = null;
			ProjectNo = RegisteredObject = RegistrationMethod = DeviceToken = null;
		}
	}
}
