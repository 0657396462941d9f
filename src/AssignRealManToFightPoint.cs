/*
 * Hands some AI-held fight points to other real players found in App42 storage, and writes them
 * into the shared GeneralInfo fight point list. The constructor decides how many points to hand
 * over. If none, it reports success at once; otherwise it searches a ranking-score window.
 * OnSuccess caps the count by the documents returned, pairs random non-boss AI points with random
 * unused accounts, saves GeneralInfo and reports the assigned states. OnException retries on
 * internal server errors and widens the window on invalid-query errors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp;

public class AssignRealManToFightPoint :App42CallBack {

	private const float MAX_REAL_MAN_FIGHT_POINT_PERCENT = 0.2f;
	private const float MIN_REAL_MAN_FIGHT_POINT_PERCENT = 0.1f;
	/// <summary>
	/// Random.Range(0f, 1f) never exceeds 1, so with this value the chance check always passes.
	/// </summary>
	private const float ASSIGN_NEW_REAL_MAN_CHANCE = 1.0f;
	private const int MAX_REAL_MAN_CAN_ASSIGN = 3;
	private const int INTERNAL_SERVER_ERROR = 0;
	private const int DB_QUERY_INVALID = 2608;
	private float RANGE_OFFSET_INITIAL = 0.2f;
	private float RANGE_OFFSET_INCREMENT = 0.2f;
	/// <summary>
	/// Starts at 0, so the first search window is just the player's score. Each invalid-query error
	/// raises it by 0.2, giving about ±20% and then ±40% of the score; after that the failure is
	/// reported.
	/// </summary>
	private float rangeOffset;

	public ResultCallBack resultCallBack;
	private int realManNumNeeded;
	private IList<Storage.JSONDocument> enemyJsonList;
	/// <summary>
	/// Indexes into enemyJsonList already tried for the current response, so no document is tried
	/// twice.
	/// </summary>
	private List<int> randomlyPickedIndex;
	
	public AssignRealManToFightPoint(ResultCallBack resultCallBack){
		this.resultCallBack = resultCallBack;
		this.randomlyPickedIndex = new List<int> ();
		this.realManNumNeeded = getNumberOfNewRealManNeeded ();
		Debug.Log ("realManNumNeeded1: " + realManNumNeeded);
		if (realManNumNeeded > 0) {
			getRealManList ();
		} else {
			// Called before the constructor returns, with a null list, which differs from the
			// empty list OnSuccess can report.
			resultCallBack.onResult(true,null,-1,null);
		}
	}
	
	/// <summary>
	/// Returns 0 when there are no states, no occupied point, or the real-player share already
	/// meets the drawn target; otherwise a random count from 1 to min(3, shortfall).
	/// </summary>
	private int getNumberOfNewRealManNeeded(){
		List <FightPointState> fpStates = Singleton<GeneralInfo>.Instance.fightPointStates;
		if (fpStates == null)
			return 0;
		
		if (fpStates.Count == 0)
			return 0;
		
		int numberOfOccupyFightPoint = 0;
		foreach (FightPointState fp in fpStates) {
			if (fp.winNumber > 0){
				numberOfOccupyFightPoint += 1;
			}
		}

		if (numberOfOccupyFightPoint == 0) // no one occupied any fightpoint
			return 0;

		int numberOfRealManOccupyingFightPoint = 0;
		
		foreach(FightPointState fp in fpStates){
			if (isOccupiedRealMan (fp))
				numberOfRealManOccupyingFightPoint += 1;
		}

		float realManFightPointRatio = (float)numberOfRealManOccupyingFightPoint / numberOfOccupyFightPoint;
		// Example: 20 occupied points, 1 real player and randomRatio 0.15 give a ratio of 0.05,
		// which is below it. Then num = (int)3.0 - 1 = 2, and Random.Range(1, 3) returns 1 or 2. The
		// int Range excludes its upper bound, hence the + 1: at most 3 are assigned.
		float randomRatio = UnityEngine.Random.Range(MIN_REAL_MAN_FIGHT_POINT_PERCENT, MAX_REAL_MAN_FIGHT_POINT_PERCENT);
		
		if (realManFightPointRatio < randomRatio) {
			bool chanceCheck = (UnityEngine.Random.Range (0f, 1f) <= ASSIGN_NEW_REAL_MAN_CHANCE);

			if (chanceCheck) {
				// Truncation can leave nothing to add: 5 occupied points with randomRatio 0.15
				// give (int)0.75 = 0, so num is 0 or less and 0 is returned.
				int num = (int)(randomRatio * numberOfOccupyFightPoint) - numberOfRealManOccupyingFightPoint;
				if(num > 0){
					return UnityEngine.Random.Range(1, Mathf.Min(MAX_REAL_MAN_CAN_ASSIGN,num) + 1);
				}
			}
		}

		return 0;
	}
	
	private void getRealManList(){
		GetStorageData api = new GetStorageData ();
		api.setKeys ();
		api.searchPVPAcctIdRandomly ((int)(Singleton<BasicInfo>.Instance.rankingScore * (1-rangeOffset)), (int)(Singleton<BasicInfo>.Instance.rankingScore * (1+rangeOffset)),this);
	}
	
	public void OnSuccess(object response)
	{
		Storage storage = (Storage)response;
		enemyJsonList = storage.GetJsonDocList ();
		randomlyPickedIndex.Clear ();
		
		// Each assignment uses a distinct document, so needing 3 with 2 documents gives at most 2
		// passes.
		realManNumNeeded = Math.Min (realManNumNeeded, enemyJsonList.Count);
		Debug.Log ("realManNumNeeded2: " + realManNumNeeded);
		List<FightPointState> assignedFightPointStates = new List<FightPointState> ();
		for (int i = 0; i < realManNumNeeded; i++) {
			FightPointState fightPointState = assignNewRealManFPFromGeneralInfo();
			fightPointState.isAI = false;
			bool picked = pickAcctIdFromEnemyJsonListRandomly(fightPointState);
			// With no usable account left, the point goes back to AI and the loop stops; points
			// assigned in earlier passes remain.
			if(!picked){
				fightPointState.isAI = true;
				break;
			}
			assignedFightPointStates.Add(fightPointState);
			Debug.Log ("assigned a new realMans to fight points");
		}
		
		Singleton<GeneralInfo>.Instance.updateToDb (new UpdateGeneralInfoToServerCallBack ());
		resultCallBack.onResult (true, null, -1, assignedFightPointStates);
	}
	
	public void OnException(Exception ex){
			App42Exception ae = (App42Exception)ex;
			int errorCode = ae.GetAppErrorCode ();
			if(errorCode == INTERNAL_SERVER_ERROR){
				getRealManList ();
			}
			else if(errorCode == DB_QUERY_INVALID){
				if(rangeOffset<0.4f){
					rangeOffset += RANGE_OFFSET_INCREMENT;
					getRealManList();
				}
				else{
					resultCallBack.onResult(false, ex, errorCode, null);
				}
			}
			else{
				resultCallBack.onResult(false, ex, errorCode, null);
			}
	}

	private FightPointState assignNewRealManFPFromGeneralInfo(){
		List<FightPointState> fpStates = Singleton<GeneralInfo>.Instance.fightPointStates;
		bool picked = false;
		// Precondition: at least one normal fight point has isAI set, otherwise this loop never ends.
		// A boss point (its island's last) has no taken-by-other state, so it is never picked.
		while (!picked) {
			int index = UnityEngine.Random.Range (0, fpStates.Count);
			//先考慮到所有 realMan 都霸佔了fightpoint再說，沒做到分地域的考慮
			FightPointState fpState = fpStates [index];
			// On an island with 5 fight points the boss level is 4, so a point at level 4 is never
			// returned.
			int bossLv = MapsDb.getInstance ().getIslandFightPointCount (FightPointState.getBgTypeFromFightPointId (fpState.id)) - 1;
			if (fpState.isAI && FightPointState.getFightPointLvFromFightPointId (fpState.id) != bossLv) {
				picked = true;
				return fpState;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Tries random unused indexes and accepts the first account that is neither the player's own
	/// nor already on a non-AI point. Rejected indexes are still recorded, so once every index has
	/// been tried it returns false.
	/// </summary>
	private bool pickAcctIdFromEnemyJsonListRandomly(FightPointState fightPointState){
		int index = 0;
		bool picked = false;
		while (!picked) {
			index = UnityEngine.Random.Range (0, enemyJsonList.Count);
			if(randomlyPickedIndex.Count >= enemyJsonList.Count)
				return false;
			if (!randomlyPickedIndex.Contains (index)) {
				randomlyPickedIndex.Add (index);
				string strResponse = enemyJsonList [index].GetJsonDoc ();
				JSONObject jsonObj = new JSONObject (strResponse);
				string realManAcctId = jsonObj.getString ("acctId");
				if (!realManAcctId.Equals (Singleton<BasicInfo>.Instance.acctId) && !isThisAcctIdExistInFPs (realManAcctId, Singleton<GeneralInfo>.Instance.fightPointStates)) {
					picked = true;
					string userName = jsonObj.getString ("userName");
					fightPointState.realManData = new FightPointState.RealMan(realManAcctId, userName, 0, "/", 0, 0);
					break;
				}
			}
		}
		return true;
	}
	
	private bool isThisAcctIdExistInFPs(string acctId, List<FightPointState> fightPointStates){
		bool isThisAcctIdExist = false;
		foreach(FightPointState fp in fightPointStates){
			if(!fp.isAI&&fp.realManData!=null && acctId.Equals(fp.realManData.acctId)){
				isThisAcctIdExist = true;
				break;
			}
		}
		return isThisAcctIdExist;
	}

	private bool isOccupiedAI(FightPointState fp){
		return fp.winNumber > 0 && fp.isAI;
	}
	/// <summary>
	/// Only isAI is checked, so any non-AI point counts as held by a real player whatever its
	/// winNumber.
	/// </summary>
	private bool isOccupiedRealMan(FightPointState fp){
		return !fp.isAI;
	}
	
	
	public interface ResultCallBack{
		void onResult(bool success,Exception ex,int appErrorCode, List<FightPointState> fightPointStates);
	}
	
	/// <summary>
	/// Resends the GeneralInfo save with a fresh callback after each internal server error.
	/// </summary>
	private class UpdateGeneralInfoToServerCallBack : global::ResultCallBack
	{
		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(!success && appErrorCode == INTERNAL_SERVER_ERROR){
				Singleton<GeneralInfo>.Instance.updateToDb (new UpdateGeneralInfoToServerCallBack ());
			}
		}
	}
}
