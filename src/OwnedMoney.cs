/*
 * Holds the player's gold, gems and energy as one shared object and moves them to and from the
 * storage service. SyncDataFromDb keeps its ResultCallBack in a field and asks for the account's
 * document, with this object as the service callback. OnSuccess then fills the fields from the
 * reply, and OnException passes on the App42 error code; both report through that stored callback.
 * A save goes through a new UpdateToDbCallBack on each call, so it leaves a pending load's
 * callback alone.
 */
using System;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

/// <summary>
/// The player's gold, gems and energy, loaded and saved as the account's Money document.
/// </summary>
public class OwnedMoney : App42CallBack
{
	public const int MAX_ENERGY = 20;
	public const int NEW_ACCT_GOLD = 1000;
	public const int NEW_ACCT_GEM = 20;

	public int gold;
	public int gem;
	public int energy;
	public int lastEnergyCountTime;

	ResultCallBack resultCallBack;
	GetStorageData getStorageData;

	private static OwnedMoney instance = null;
	public static OwnedMoney getInstance()
	{
		if (instance == null)
		{
			instance = new OwnedMoney();
		}
		return instance;
	}

	protected OwnedMoney()
	{
		this.getStorageData = new GetStorageData();
		this.getStorageData.setKeys();
	}

	/// <summary>
	/// Values for a newly opened account: energy full at MAX_ENERGY and lastEnergyCountTime 0.
	/// </summary>
	public void setDefaultValues()
	{
		this.gold = NEW_ACCT_GOLD;
		this.gem = NEW_ACCT_GEM;
		this.energy = MAX_ENERGY;
		this.lastEnergyCountTime = 0;
	}

	public void SyncDataFromDb(ResultCallBack resultCallBack)
	{
		// A second load started before the first answers replaces this callback, so both answers
		// go to the second caller.
		this.resultCallBack = resultCallBack;
		this.getStorageData.getMoneys(Singleton<BasicInfo>.Instance.acctId, this);
	}

	public void updateToDb(ResultCallBack resultCallBack)
	{
		this.getStorageData.updateMoneys(new UpdateToDbCallBack(resultCallBack));
	}

	public void fromJSON(JSONObject json)
	{
		this.gold = Convert.ToInt32(json.getString("gold"));
		this.gem = Convert.ToInt32(json.getString("gem"));
		this.energy = Convert.ToInt32(json.getString("energy"));
		this.lastEnergyCountTime = Convert.ToInt32(json.getString("lastEnergyCountTime"));
	}

	public JSONObject toJSON()
	{
		JSONObject json = new JSONObject();
		json.put("acctId", Singleton<BasicInfo>.Instance.acctId);
		json.put("gold", this.gold);
		json.put("gem", this.gem);
		json.put("energy", this.energy);
		json.put("lastEnergyCountTime", this.lastEnergyCountTime);
		return json;
	}

	public void OnSuccess(System.Object response)
	{
		Storage jsonDoc = (Storage)response;
		IList<Storage.JSONDocument> jsonDocList = jsonDoc.GetJsonDocList();
		// Only the first document is read. Each field arrives as a string and is converted, e.g.
		// "1000" gives gold 1000.
		this.fromJSON(new JSONObject(jsonDocList[0].GetJsonDoc()));
		if (this.resultCallBack != null)
		{
			this.resultCallBack.onResult(true, null, -1);
		}
	}

	public void OnException(System.Exception ex)
	{
		App42Exception app42Ex = (App42Exception)ex;
		int error = app42Ex.GetAppErrorCode();
		if (this.resultCallBack != null)
		{
			this.resultCallBack.onResult(false, ex, error);
		}
	}

	public class UpdateToDbCallBack : App42CallBack
	{
		ResultCallBack resultCallBack;
		public UpdateToDbCallBack(ResultCallBack resultCallBack)
		{
			this.resultCallBack = resultCallBack;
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
				this.resultCallBack.onResult(false, ex, error);
			}
		}
	}
}
