/*
 * Runs the Facebook SDK's init-then-login sequence and reports the outcome to one listener.
 * initAndLogin calls FB.Init, whose completion handler at once starts FB.Login asking for
 * publish_actions, so login never begins before init ends. LoginCallback picks one of three
 * outcomes: an SDK error, no logged-in user (treated as cancelled), or success, which hands the
 * access token and user id to the listener.
 */
using UnityEngine;

using Facebook;

/**
 * This class helps with the facebook connection.
 * 
 * initAndLogin() inits the FB api and logs in.
 * The result is passed to the listener.
 */
public class FacebookLogin
{

    /// <summary>
    /// Optional; with no listener the login still runs, and its result is only logged when debugLog
    /// is on.
    /// </summary>
    public Callback listener = null;

    private bool debugLog = false;

    public FacebookLogin()
    {
    }

    public void initAndLogin()
    {
        FB.Init(this.OnInitComplete, this.OnHideUnity, null);
    }

    private void OnInitComplete()
    {

        if (debugLog)
        {
            Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        }

        CallFBLogin();
    }

    /// <summary>
    /// Given to FB.Init as the hide-Unity handler; it only logs.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (debugLog)
        {
            Debug.Log("Is game showing? " + isGameShown);
        }
    }


    private void CallFBLogin()
    {

        FB.Login("publish_actions", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        string status = string.Empty;
        if (result.Error != null)
        {
            status = "Error Response:\n" + result.Error;
            if (listener != null)
            {
                listener.OnFailure(result.Error);
            }
        }
        else if (!FB.IsLoggedIn)
        {
            // No error but no logged-in user counts as the player cancelling, and the listener
            // receives this text as the error.
            status = "Login cancelled by Player";
            if (listener != null)
            {
                listener.OnFailure(status);
            }
        }
        else
        {
            status = "Login was successful!";
            if (listener != null)
            {
                listener.OnVitalDataReceived(FB.AccessToken, FB.UserId);
            }
        }

        if (debugLog)
            Debug.Log(status);


        if (debugLog)
            Debug.Log("Logged in: userId:" + FB.UserId);
    }

    /// <summary>
    /// When a listener is set, each login attempt calls exactly one of these two methods.
    /// </summary>
    public interface Callback
    {

        void OnVitalDataReceived(string accessToken, string userId);
        void OnFailure(string error);
    }


}
