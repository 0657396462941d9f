/*
 * Links a Facebook login to an App42 user through the App42 social service. The constructor starts
 * FacebookLogin with this object as listener. On success, OnVitalDataReceived passes the Facebook
 * user id and token to linkFbAccount, which calls LinkUserFacebookAccount with this object as the
 * App42 callback. setKeys must have created sp before that happens, since linkFbAccount builds the
 * social service from it. OnSuccess logs the returned Social and, when it has a Facebook token and
 * friendsCallBack is set, requests the linked user's friends through the same service. Login
 * failures and App42 exceptions are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.social;

public class FacebookUtilApp42 : FacebookLogin.Callback, App42CallBack
{
    ServiceAPI sp;
    SocialService socialService;
    /// <summary>
    /// Once the account is linked, the linked user's Facebook friends (a Social) go here. While
    /// this is null, they are not asked for.
    /// </summary>
    public App42CallBack friendsCallBack;

    public FacebookUtilApp42()
    {
        // Enables App42 SDK debug logging.
        App42Log.SetDebug(true);

        FacebookLogin login = new FacebookLogin();
        login.listener = this;
        // Init and login start right away, so the Facebook result can come back soon after
        // construction; setKeys has to run before then.
        login.initAndLogin();
    }
    public void setKeys()
    {
        sp = new ServiceAPI(Const.API_KEY, Const.SECRET_KEY);
    }

    private void linkFbAccount(string userId, string accessToken)
    {
        // Kept in the field because OnSuccess reuses it for the friend request.
        socialService = sp.BuildSocialService();
        //Link Facebook Account
        socialService.LinkUserFacebookAccount(userId, accessToken, Const.FB_APP_ID, Const.FB_APP_SECRET, this);
    }

    #region implement

    public void OnVitalDataReceived(string accessToken, string fbUserId)
    {
        // The Facebook callback gives (token, id), but linkFbAccount takes (id, token), hence the
        // swapped order.
        this.linkFbAccount(fbUserId, accessToken);
    }

    public void OnFailure(string error)
    {
    }

    public void OnSuccess(object social)
    {

        string response = social.ToString();
        // Responses that are not Social are ignored; otherwise the branch is chosen by the first
        // token present: Facebook, Twitter, LinkedIn, or none.
        if (social is Social)
        {
            Social social1 = (Social)social;
            if (social1.GetFacebookAccessToken() != null)
            {
                App42Log.Console("BuddyName : " + social1.GetFacebookAppId());
                if (social1.GetFriendList() != null)
                {
                    IList<Social.Friends> friendList = social1.GetFriendList();
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        App42Log.Console("Friends Name is  : " + friendList[i].GetName());
                        App42Log.Console("Friends Id is : " + friendList[i].GetId());
                        App42Log.Console("Friends AppInstalled is : " + friendList[i].GetInstalled());
                        App42Log.Console("Friends Image is : " + friendList[i].GetPicture());
                    }
                }
                if (friendsCallBack != null)
                {
                    // Friends are requested by the App42 user name from the link result, and the
                    // answer goes to friendsCallBack rather than to this object.
                    socialService.GetFacebookFriendsFromLinkUser(social1.GetUserName(), friendsCallBack);
                }
            }
            else if (social1.GetTwitterAccessToken() != null)
            {
                App42Log.Console("TwitterConsumerKey is : " + social1.GetTwitterConsumerKey());
            }
            else if (social1.GetLinkedinAccessToken() != null)
            {
                App42Log.Console("LinkedInApiKey is : " + social1.GetLinkedinApiKey());

            }
            else
            {
                App42Log.Console("UserName is : " + social1.GetUserName());
                App42Log.Console("Staus is : " + social1.GetStatus());
            }

        }
    }

    public void OnException(System.Exception e)
    {
    }
    #endregion

}
