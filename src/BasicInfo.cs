/*
 * Holds the player's profile as a singleton (account id, name, Facebook id, ranking score, level,
 * experience, pvp flag) and moves it to and from App42 JSON storage through GetStorageData. The
 * account id is fixed once in the constructor from the device. SyncDataFromDb stores a result
 * callback and asks for the login document with this object as the App42 callback. OnSuccess
 * parses the first returned document through fromJSON and reports success, while OnException
 * reports the App42 error code. updateToDb routes its result through a separate
 * UpdateToDbCallBack, so saving never touches the callback stored for loading.
 */
using System;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

using UnityEngine;

#region App42Original

public class BasicInfo : Singleton<BasicInfo>, App42CallBack
{
    /// <summary>
    /// Sentinel kept in fbId while no Facebook account is linked; toJSON also writes it in place of
    /// a null fbId.
    /// </summary>
    public const string FBID_NULL = "no fbId";
    public const int NEW_ACCT_RANKING_SCORE = 200;
    public const int NEW_ACCT_LEVEL = 1;

    public string acctId;
    public string userName;
    public string fbId;
    public int rankingScore;
    public int level;
    public int exp;
    public int pvpFlag;

    /// <summary>
    /// Set by SyncDataFromDb and used only by the load results in OnSuccess and OnException; a
    /// second sync replaces it.
    /// </summary>
    ResultCallBack resultCallBack;
    GetStorageData getStorageData;

    protected BasicInfo()
    {
        // The same device always yields the same id, and this id is the key handed to the
        // login-data lookup.
        this.acctId = SystemInfo.deviceUniqueIdentifier + "..." + SystemInfo.deviceModel;
        this.getStorageData = new GetStorageData();
        // Keys are set here, before SyncDataFromDb or updateToDb can reach getStorageData.
        this.getStorageData.setKeys();
    }

    /// <summary>
    /// Fills a new account's profile; acctId is left as the device id, and pvpFlag starts at 1.
    /// </summary>
    public void setDefaultValues(string acctName)
    {
        this.userName = acctName;
        this.fbId = FBID_NULL;
        this.rankingScore = NEW_ACCT_RANKING_SCORE;
        this.level = NEW_ACCT_LEVEL;
        this.exp = 0;
        this.pvpFlag = 1;
    }
    public void SyncDataFromDb(ResultCallBack resultCallBack)
    {
        this.resultCallBack = resultCallBack;
        getStorageData.GetLoginBasicData(this.acctId, this); 
    }
    public void updateToDb(ResultCallBack resultCallBack, bool isOnline)
    {
        this.getStorageData.updateBasicInfo(new UpdateToDbCallBack(resultCallBack, this), isOnline);
    }

	/// <summary>
	/// Numbers are read as strings and converted, so "200" becomes 200; acctId and isOnline in the
	/// document are not read back.
	/// </summary>
	public void fromJSON(JSONObject json)
	{
		this.userName = json.getString("userName");
		this.fbId = json.getString("fbId");
		this.rankingScore = Convert.ToInt32(json.getString("rankingScore"));
		this.level = Convert.ToInt32(json.getString("level"));
		this.exp = Convert.ToInt32(json.getString("exp"));
		this.pvpFlag = Convert.ToInt32(json.getString("pvpFlag"));
	}

    public JSONObject toJSON(bool isOnline)
    {
        JSONObject json = new JSONObject();
        json.put("acctId", this.acctId);
        json.put("userName", this.userName);
        json.put("fbId", (this.fbId == null) ? FBID_NULL : this.fbId);
        json.put("isOnline", isOnline);
        json.put("rankingScore", this.rankingScore);
        json.put("level", this.level);
        json.put("exp", this.exp);
        json.put("pvpFlag", this.pvpFlag);
        return json;
    }
    public void OnSuccess(System.Object response)
    {
        Storage jsonDoc = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = jsonDoc.GetJsonDocList();
        // Only the first document of the result is used.
        string jsonDocString = jsonDocList[0].GetJsonDoc();
        JSONObject json = new JSONObject(jsonDocString);
        this.fromJSON(json);
        // Reported once parsed: the caller may save the profile at once (GameEnterAndQuit marks it online).
        if (this.resultCallBack != null)
        {
            // Success is reported as (true, null, -1); the failure path passes the exception and
            // its App42 error code instead.
            this.resultCallBack.onResult(true, null, -1);
        }
    }
    public void OnException(System.Exception ex)
    {
        App42Exception app42Ex = (App42Exception)ex;
        int error = app42Ex.GetAppErrorCode();
        if (this.resultCallBack != null)
        {
            this.resultCallBack.onResult(false,ex,error);
        }
    }
    /// <summary>
    /// A fresh instance per save carries its own callback, so a save cannot replace resultCallBack
    /// while a load is pending.
    /// </summary>
    public class UpdateToDbCallBack : App42CallBack
    {
        ResultCallBack resultCallBack;
        BasicInfo caller;
        public UpdateToDbCallBack(ResultCallBack resultCallBack, BasicInfo caller)
        {
            this.resultCallBack = resultCallBack;
            this.caller = caller;
        }
        public void OnSuccess(System.Object response)
        {
            if (this.resultCallBack != null)
            {
                resultCallBack.onResult(true, null, -1);
            }
        }
        public void OnException(System.Exception ex)
        {
            App42Exception app42Ex = (App42Exception)ex;
            int error = app42Ex.GetAppErrorCode();
            if (this.resultCallBack != null)
            {
                this.resultCallBack.onResult(false, ex,error);
            }
        }
    }
}
#endregion
