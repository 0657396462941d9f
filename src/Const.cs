using System;

/// <summary>
/// Build-wide settings: App42 and Facebook credentials, the version and store links.
/// </summary>
public class Const
{

    // Number of islands.
    public const int ISLAND_NUM = 3;

    // API Key of app42 app.	app42のapiキー
    public const string API_KEY = "YOUR_APP42_API_KEY";
    // Secret key of app42 app.	app42のseecretキー
    public const string SECRET_KEY = "YOUR_APP42_SECRET_KEY";

    // Project number of Google Project.
    public const string GoogleProjectNo = "YOUR_GOOGLE_PROJECT_NUMBER";

    // FB App ID
    public const string FB_APP_ID = "YOUR_FB_APP_ID";
    // FB App Secret
    public const string FB_APP_SECRET = "YOUR_FB_APP_SECRET";


    // Version number of tihs app
    public const int VERSION = 101;

    // Store type for Android.
    public const ANDROID_STORE_TYPE ANDROID_STORE = ANDROID_STORE_TYPE.GOOGLEPLAY;

    /// <summary>
    /// Explicit values fix each store's integer, so reordering the members does not change what a
    /// cast to int gives.
    /// </summary>
    public enum ANDROID_STORE_TYPE : int
    {
        GOOGLEPLAY = 0,
        AMAZON = 1,
        SAMSUNG_APP = 2,
        CHINA = 3,
    };

    // URL of AppStore.
    public const string URL_APP_STORE_IOS = "itms://itunes.com/apps/monster-fortress";
    /// <summary>
    /// Android store URIs use app schemes, so they open the store app rather than a browser.
    /// </summary>
    public const string URL_APP_STORE_GOOGLEPLAY = "market://details?q=pname:com.AlleRix.MonsterFortress/";
    public const string URL_APP_STORE_AMAZON = "amzn://apps/android?";
    public const string URL_APP_STORE_SAMSUNG = "samsungapps://ProductDetail/<the package name of the AndroidManifest.xml>";
    /// <summary>
    /// An empty string means this build has no store link for that target.
    /// </summary>
    public const string URL_APP_STORE_CHINA = "";
    public const string URL_APP_STORE_WIN8 = "";

    //----------------
    // Official SNS Accounts
    public const string URL_TWITTER = "http://twitter.com/example_account";
    public const string URL_FACEBOOK = "http://www.facebook.com/pages/example-page/000000000000000";
    public const string URL_WEBSITE = "http://www.game.example";

}
