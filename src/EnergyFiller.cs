using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.timer;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;

/// <summary>
/// Persists across scenes. Adds FILL_AMT energy every FILL_PER_DURATION_SEC seconds up to 20, and
/// credits time since the last save when started or refocused; losing focus saves the count.
/// </summary>
public class EnergyFiller : MonoBehaviour {

	public const int FILL_AMT = 2;
	public const int FILL_PER_DURATION_SEC = 600;
	
	TimerService timerService;
	DateTime lastUpdateTime;
	public int countTime;
	OwnedMoney ownedMoney;
	
	void Awake () {
		DontDestroyOnLoad(this);

		//check if there's another; remove the copies
		if (FindObjectsOfType(GetType ()).Length > 1) {
			Destroy (gameObject);
		}

		App42API.Initialize("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
		timerService = App42API.BuildTimerService();
		ownedMoney = OwnedMoney.getInstance ();
	}
	
	// Use this for initialization
	void Start () {
		getLastUpdateTime ();
	}

	void OnApplicationFocus(bool hasFocus) {
		if (hasFocus) {
			getLastUpdateTime();
		} else {
			ownedMoney.updateToDb(new UpdateMoneyResultCallBack (0));
		}
	}

	void getLastUpdateTime () {
		GetStorageData getStorageData = new GetStorageData ();
		getStorageData.setKeys ();
		getStorageData.getMoneysEmpty (Singleton<BasicInfo>.Instance.acctId, new GetLastUpdateTimeCallBack (this));
	}

	public int estimateTimeToFillAllEnergy () {
		// The +1 rounds an odd shortage up. For example, energy 15 gives (5 + 1) / 2 = 3 fills,
		// which is 1800 s. Energy 20 gives 0.
		int energyShortage = OwnedMoney.MAX_ENERGY - OwnedMoney.getInstance ().energy;
		energyShortage ++;
		energyShortage /= FILL_AMT;
		
		return FILL_PER_DURATION_SEC * energyShortage;
	}

	class GetLastUpdateTimeCallBack : App42CallBack {
		
		EnergyFiller caller;
		
		public GetLastUpdateTimeCallBack (EnergyFiller caller) {
			this.caller = caller;
		}
		
		public void OnSuccess(object response) {
			Storage storage = (Storage)response;
			
			IList<Storage.JSONDocument> moneyDocs = storage.GetJsonDocList();
			// Assumes the list holds at least one document. Only the first one's update time is
			// used as the last save time.
			string updatedTime = moneyDocs[0].GetUpdatedAt();
			
			caller.lastUpdateTime = Convert.ToDateTime (updatedTime);
			caller.getAndCountEnergy();
		}
		
		public void OnException(System.Exception exception) {
			App42Exception app42Exception = (App42Exception)exception;
			int appErrorCode = app42Exception.GetAppErrorCode();
			Debug.Log(app42Exception.Message);
			
			// Error code 0 is treated as no connection and retried at once with the same callback,
			// with no limit. Any other error starts the ticker with no offline credit.
			if (appErrorCode == 0) {//no internet
				GetStorageData getStorageData = new GetStorageData ();
				getStorageData.setKeys ();
				getStorageData.getMoneysEmpty (Singleton<BasicInfo>.Instance.acctId, this);
			} else {
				caller.StopAllCoroutines ();
				caller.StartCoroutine (caller.fillEnergyPerUnitTime ());
			}
		}
	}
	
	void getAndCountEnergy () {
		// The server time arrives asynchronously, so the ticker restarts before the offline credit
		// is applied. StopAllCoroutines keeps a single ticker running after each refocus.
		timerService.GetCurrentTime(new GetCurrentTimeCallBack (this));
		StopAllCoroutines ();
		StartCoroutine (fillEnergyPerUnitTime ());
	}
	
	class GetCurrentTimeCallBack : App42CallBack {
		
		EnergyFiller caller;
		
		public GetCurrentTimeCallBack (EnergyFiller caller) {
			this.caller = caller;
		}
		
		public void OnSuccess(object response)
		{
			Timer timer = (Timer)response;
			DateTime serverTime = timer.GetCurrentTime();
			
			TimeSpan timeOffline = serverTime - caller.lastUpdateTime;
			double timeOfflineSec = timeOffline.TotalSeconds;
			
			// 6000 s is 10 intervals, which is 20 energy: a full refill from 0.
			int maxTimeOffline = 6000;

			int countOfflineTime;
			if (timeOfflineSec > maxTimeOffline) {
				countOfflineTime = maxTimeOffline;
			} else {
				countOfflineTime = (int) timeOfflineSec;
			}

			// Integer division comes first. For example, 1500 s gives 1500 / 600 * 2 = 4 energy,
			// and the leftover 300 s goes to the countdown.
			int restoreEnergyAmt = countOfflineTime / FILL_PER_DURATION_SEC * FILL_AMT;
			int residualCountOfflineTime = countOfflineTime % FILL_PER_DURATION_SEC;
			
			// The sum can exceed 600. The next tick then resets it to 0 and grants one fill.
			caller.countTime = residualCountOfflineTime + caller.ownedMoney.lastEnergyCountTime;
			
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			if (restoreEnergyAmt > 0 && ownedMoney.energy < OwnedMoney.MAX_ENERGY) {
				ownedMoney.energy = Mathf.Max(0, Mathf.Min(ownedMoney.energy + restoreEnergyAmt, OwnedMoney.MAX_ENERGY));
				ownedMoney.updateToDb(new UpdateMoneyResultCallBack (0));

				//if in island scene, update topBar
				IslandGM islandGM = FindObjectOfType (typeof (IslandGM)) as IslandGM;
				if (islandGM != null) {
					islandGM.setTopBarValues ();
				}
			}
		}
		
		public void OnException(System.Exception exception) {
			App42Exception app42Exception = (App42Exception)exception;
			int appErrorCode = app42Exception.GetAppErrorCode();
			if (appErrorCode == 0) {
				caller.timerService.GetCurrentTime(this);
			}
		}
	}
	
	/// <summary>
	/// Ticks once a second and saves the count into lastEnergyCountTime each tick, a fill's save with
	/// the count back at 0. It reschedules
	/// itself as a new coroutine instead of looping.
	/// </summary>
	IEnumerator fillEnergyPerUnitTime () {

		yield return new WaitForSeconds (1);

		countTime++;
		if (countTime >= FILL_PER_DURATION_SEC) {
			countTime = this.ownedMoney.lastEnergyCountTime = 0;
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			if (ownedMoney.energy < OwnedMoney.MAX_ENERGY) {
				ownedMoney.energy = Mathf.Max(0, Mathf.Min(ownedMoney.energy + FILL_AMT, OwnedMoney.MAX_ENERGY));

				ownedMoney.updateToDb(new UpdateMoneyResultCallBack (0));

				//if in island scene, update topBar
				IslandGM islandGM = FindObjectOfType (typeof (IslandGM)) as IslandGM;
				if (islandGM != null) {
					islandGM.setTopBarValues ();
				}
			}
		}
		this.ownedMoney.lastEnergyCountTime = countTime;

		StartCoroutine (fillEnergyPerUnitTime ());
	}
	
	class UpdateMoneyResultCallBack : ResultCallBack {
		
		private const int MAX_FAIL_TRAIL = 5;
		
		private int failTrail;
		
		public UpdateMoneyResultCallBack (int failTrail) {
			this.failTrail = failTrail;
		}
		
		
		/// <summary>
		/// Only code 0 is retried, at most MAX_FAIL_TRAIL more times, each with a fresh callback
		/// carrying the count + 1.
		/// </summary>
		public void onResult (bool success, System.Exception ex, int appErrorCode) {
			if (!success && appErrorCode == 0) {
				if (failTrail < MAX_FAIL_TRAIL) {
					OwnedMoney ownedMoney = OwnedMoney.getInstance();
					ownedMoney.updateToDb(new UpdateMoneyResultCallBack (this.failTrail + 1));
				}
			} else {
				//internet ok
				
			}
		}
	}
}
