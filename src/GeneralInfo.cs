/*
 * Keeps an account's general progress as a singleton: when attack history and messages were last
 * checked, the last unlocked background type, and a list of fight point states. It loads and saves
 * through GetStorageData. SyncDataFromDb with OnSuccess and OnException form the load path,
 * parsing the first returned document with fromJSON, while updateToDb reports through its own
 * UpdateToDbCallBack. Both timestamps travel as strings in one fixed invariant-culture format. The
 * fight point list is filtered per background type and updated by id in memory, and toJSON always
 * writes it as an array.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

#region App42Original

public class GeneralInfo : Singleton<GeneralInfo>, App42CallBack
{
    public const int NEW_ACCT_LAST_UNLOCKED_BGTYPE = 1;

    /// <summary>
    /// Used both to write and to parse the timestamps, so both sides must match. "ff" keeps only
    /// hundredths, so a time with 123 ms reads back with 120 ms.
    /// </summary>
    private const string timeFormat = "d MMM yyyy h:mm:ss.ff t";

    private string acctId;
    public DateTime timeLastCheckAttackHistory;
    public DateTime timeLastCheckMsg;
    public List<FightPointState> fightPointStates;
    public int lastUnlockedBgType;
    
    ResultCallBack resultCallBack;
    GetStorageData getStorageData;
    
    protected GeneralInfo()
    {
        // Reading BasicInfo.Instance creates that singleton if needed; its acctId is fixed in its
        // constructor, so both records share the same key.
        this.acctId = BasicInfo.Instance.acctId;
        this.getStorageData = new GetStorageData();
        this.getStorageData.setKeys();
        
        // Starts empty so lookups and adds work before any load.
        fightPointStates = new List<FightPointState>();
    }
 	/// <summary>
 	/// Captured once when the class's statics initialize, so every setDefaultValues call uses that
 	/// same moment, not the current time.
 	/// </summary>
 	public static DateTime NEW_ACCT_DATETIME = DateTime.Now;

    // /**
    //  * will be overwrited if data is exist in APP42.
    //  * Or will add new collection in APP42.
    //  * 
    //  */
    public void setDefaultValues()
    {
        this.timeLastCheckAttackHistory = NEW_ACCT_DATETIME;
        this.timeLastCheckMsg = NEW_ACCT_DATETIME;
        this.lastUnlockedBgType = NEW_ACCT_LAST_UNLOCKED_BGTYPE;
    }

    public void SyncDataFromDb(ResultCallBack resultCallBack)
    {
        this.resultCallBack = resultCallBack;
        this.getStorageData.getGeneralInfo(this.acctId, this);
    }

    public void updateToDb(ResultCallBack resultCallBack)
    {
        this.getStorageData.updateGeneralInfo(new UpdateToDbCallBack(resultCallBack, this));
    }

    public void fromJSON(JSONObject json)
    {
        string timeString = json.getString("timeLastCheckAttackHistory");
        // ParseExact accepts only strings in exactly timeFormat; any other shape throws a
        // FormatException.
        this.timeLastCheckAttackHistory = DateTime.ParseExact(timeString, timeFormat, CultureInfo.InvariantCulture);
        timeString = json.getString("timeLastCheckMsg");
        this.timeLastCheckMsg = DateTime.ParseExact(timeString, timeFormat, CultureInfo.InvariantCulture);
		this.lastUnlockedBgType = Convert.ToInt32(json.getString("lastUnlockedBgType"));
		JSONArray jsonArray = json.getJSONArray("fightPointStates");
		// The whole list is replaced, so states added in memory before a load are dropped.
		this.fightPointStates = new List<FightPointState>(jsonArray.Count());
		for (int i = 0; i < jsonArray.Count(); i++)
		{
			// Each array element is cast to JSONObject and built into a state by FightPointState's
			// JSON constructor.
			this.fightPointStates.Add(new FightPointState((JSONObject)jsonArray.get(i)));
		}
    }

    public JSONObject toJSON()
    {
        JSONObject json = new JSONObject();
        json.put("acctId", this.acctId);
        json.put("timeLastCheckAttackHistory", this.timeLastCheckAttackHistory.ToString(timeFormat, CultureInfo.InvariantCulture));
        json.put("timeLastCheckMsg", this.timeLastCheckMsg.ToString(timeFormat, CultureInfo.InvariantCulture));
        json.put("lastUnlockedBgType", this.lastUnlockedBgType);
        JSONArray jsonFightPointState = new JSONArray();
        // A null or empty list is written as an empty array, so fromJSON always finds the
        // fightPointStates key.
        if (this.fightPointStates != null&&this.fightPointStates.Count!=0)
        {
            for (int i = 0; i < this.fightPointStates.Count; i++)
            {
                jsonFightPointState.put(this.fightPointStates[i].toJSON());
            }
        }
        json.put("fightPointStates", jsonFightPointState);
        return json;
    }

    public void OnSuccess(System.Object response)
    {
        Storage jsonDoc = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = jsonDoc.GetJsonDocList();
        string jsonDocString = jsonDocList[0].GetJsonDoc();
        JSONObject json = new JSONObject(jsonDocString);
        this.fromJSON(json);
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
            this.resultCallBack.onResult(false,ex,error);
        }
    }

	#region Length Stock 
	/// <summary>
	/// Returns a new list of the states whose id maps to bgType through
	/// FightPointState.getBgTypeFromFightPointId. Adding to or removing from it leaves the stored
	/// list unchanged, and no match gives an empty list.
	/// </summary>
	public IList<FightPointState> getFightPointStates(int bgType)
	{
		IList<FightPointState> fightPointStates = new List<FightPointState>();
		for (int i = 0; i < this.fightPointStates.Count; i++)
		{
			int fightPointId = this.fightPointStates[i].id;
			if (FightPointState.getBgTypeFromFightPointId(fightPointId) == bgType)
			{
				fightPointStates.Add(this.fightPointStates[i]);
			}
		}
		return fightPointStates;
	}

	public void addOrReplaceFightPointState(FightPointState fightPointState)
	{
		// What gets stored is a new FightPointState built from the argument, not the argument
		// itself.
		fightPointState = new FightPointState(fightPointState);
		int fightPointId = fightPointState.id;
		bool isReplace = false;
		// Linear search by id: with stored ids [3, 7], adding id 7 replaces the second entry, and
		// adding id 9 appends, giving [3, 7, 9].
		for (int i = 0; i < this.fightPointStates.Count; i++)
		{
			if (this.fightPointStates[i].id == fightPointId)
			{
				this.fightPointStates[i] = fightPointState;
				isReplace = true;
				break;
			}
		}
		if (!isReplace)
			fightPointStates.Add(fightPointState);
	}
	#endregion

    /// <summary>
    /// A fresh instance per save carries its own callback, so saving leaves the resultCallBack used
    /// for loading untouched.
    /// </summary>
    public class UpdateToDbCallBack : App42CallBack
    {
        ResultCallBack resultCallBack;
        GeneralInfo caller;
        public UpdateToDbCallBack(ResultCallBack resultCallBack, GeneralInfo caller)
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
