/*
 * Registers an Android device for App42 push notifications. Start initialises the App42 SDK, uses
 * the device's unique identifier as the logged-in user, and calls RegisterForPush. That method
 * reaches the Java push service through Unity's JNI wrappers, passing this object's name and the
 * names of its Success and StoreDeviceId methods. StoreDeviceId saves the token it receives under
 * the logged-in user, with a nested Callback that keeps only the latest error text.
 */
using UnityEngine;
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
public class PushNotification : MonoBehaviour {
    private AndroidJavaObject app42PushService;
    AndroidJavaObject playerActivityContext = null;
    string CallBackMethod = "Success";
    public const string UnityRegistrationMethod = "StoreDeviceId";
    string UserId;
    string gameName = "Monster Fortress";

    void Start()
    {
        App42API.Initialize("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
        // Read here: the engine refuses this call from a field initializer.
        UserId = SystemInfo.deviceUniqueIdentifier;
        App42API.SetLoggedInUser(UserId);
        RegisterForPush();
    }

    public void RegisterForPush()
    {
        object[] args = { "YOUR_GOOGLE_PROJECT_NUMBER" };                       //Use Same Google Project Number
        // The strings passed here must match this object's name and the Success and StoreDeviceId
        // method names exactly.
        object[] argsRegistration = { CallBackMethod, gameObject.name, UnityRegistrationMethod };

        // The using blocks dispose of the class wrappers, while the push service object is kept in
        // a field.
        using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            playerActivityContext = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.shephertz.app42.android.pushservice.App42PushService"))
            {
                if (jc != null)
                {
                    app42PushService = jc.CallStatic<AndroidJavaObject>("instance", playerActivityContext);
                    app42PushService.Call("setProjectNo", args);
                    app42PushService.Call("registerForNotification", argsRegistration);
                }
            }
        }

    }

    public void StoreDeviceId(string deviceId)
    {
        // The device type is always sent as Android.
        string deviceType = "Android";
        PushNotificationService pushService = App42API.BuildPushNotificationService();
        pushService.StoreDeviceToken(App42API.GetLoggedInUser(), deviceId, deviceType, new Callback());
    }

    public void Success(string msg)
    { }

    public class Callback : App42CallBack
    {
        /// <summary>
        /// This field is static, so every Callback instance shares the latest exception text.
        /// </summary>
        public static string response = string.Empty;
        public void OnSuccess(object obj)
        {
        }

        public void OnException(Exception ex)
        {
            Debug.Log("EDITEOR---" + ex.ToString());
            response = ex.ToString();
        }
    }

}
