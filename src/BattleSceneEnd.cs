/*
 * Ends a battle once the player taps the tick on the win/loss popup. onTouchUp calls onGameEnd,
 * which may save a PvP battle record and mark the player's own earlier attack as revenged, then
 * calls updateServer. updateServer sends three saves (money, general info, basic info) and starts
 * loading the island scene at once, without waiting for their callbacks.
 * UpdateServerResultCallBack resends a failed save when the app error code is 0. Any other error
 * is logged and shown in dialog 100, and that dialog's button runs updateServer again. The two
 * record callbacks retry on code 0 in the same way and only log other errors.
 */
using UnityEngine;
using System;
using com.shephertz.app42.paas.sdk.csharp;

public class BattleSceneEnd : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener {
	
	/// <summary>
	/// These codes tag each UpdateServerResultCallBack, so it knows which save to resend and which
	/// source label to put in the error text.
	/// </summary>
	protected const int CALLBACK_MONEY = 1;
	protected const int CALLBACK_GENERAL_INFO = 2;
	protected const int CALLBACK_BASIC_INFO = 3;
	
	protected const int totalCallBackNum = 3;

	/// <summary>
	/// Reset to 0 by updateServer and raised by one for each save that reports success.
	/// </summary>
	protected int countSuccessfulCallBack;

	public WinLossPopup winLossPopup;

	private BattleSceneGetData battleSceneGetData;

	private MapGetInitState passDataToIsland;

	//BattleRecord generation related
	private BattleRecord battleRecord;
	
	void Awake()
	{
		// Both lookups go by exact object name and need those objects in the loaded scene.
		passDataToIsland = GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
		battleSceneGetData = GameObject.Find("_Pass Data To Battle Scene").GetComponent<BattleSceneGetData>();
	}

	// Use this for initialization
	void Start ()
	{
		// Registers this component, so the popup's tick press arrives in onTouchUp.
		winLossPopup.btnTickListener = this;
	}
	
	private void onGameEnd()
	{
		Handheld.StartActivityIndicator();

		// Battle records and revenge flags are written only for fights that are not against the
		// AI.
		if(!battleSceneGetData.fightPointState.isAI)
		{
			// This reduces to "not a fight-point PvP, or a won one", so a lost fight-point PvP is
			// the only case that saves no record.
			if(!battleSceneGetData.isPvPFromFightPoint || (battleSceneGetData.isPvPFromFightPoint && winLossPopup.win))
			{
				makePvPBattleRecord();
			}

			// A win against a record flagged isRevenged marks the player's own attack record,
			// myAttackRecord, as revenged too.
			if(winLossPopup.win && battleSceneGetData.attackRecord.isRevenged)
			{
				setMyAttackRecordToRevenged();
			}

			if(battleSceneGetData.isPvPFromFightPoint && winLossPopup.win)
			{
				battleSceneGetData.fightPointState.isAI = true;
			}
		}

		// reset comes after the steps above because they read fightPointState, attackRecord and
		// myAttackRecord from this component.
		battleSceneGetData.reset();
		updateServer();
	}

	private void updateServer()
	{
		countSuccessfulCallBack = 0;
		
		OwnedMoney.getInstance().updateToDb(new UpdateServerResultCallBack(this, CALLBACK_MONEY));
		Singleton<GeneralInfo>.Instance.updateToDb(new UpdateServerResultCallBack(this, CALLBACK_GENERAL_INFO));
		Singleton<BasicInfo>.Instance.updateToDb(new UpdateServerResultCallBack(this, CALLBACK_BASIC_INFO), true);
		// The scene switch starts right after the three requests are sent. The callbacks can still
		// fire later, after this object's scene begins unloading.
		toIslandScene();
	}
	
	private void toIslandScene()
	{
		Handheld.StopActivityIndicator();
		
		Application.LoadLevelAsync("IslandScene");
	}
	
	public void onTouchUp(GameObject button, int buttonId)
	{
		switch(buttonId)
		{
		case WinLossPopup.BUTTON_TICK:
			button.GetComponent<BasicButton>().enabled = false;
			onGameEnd();
			break;
		}
		// The audio load runs for every button id, not just the tick.
		Singleton<LoadAudio>.Instance.load();
	}
	
	public void onTouchDown(GameObject button, int buttonId)
	{
		
	}
	
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
	{
		switch(dialogId)
		{
		// Dialog 100 is the error dialog built by UpdateServerResultCallBack. Its button resends
		// all three saves, not only the one that failed.
		case 100:
			updateServer();
			break;
		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
	{
		
	}
	
	/***
	 * Server Communication
	 ***/
	
	public class UpdateServerResultCallBack: ResultCallBack
	{
		private BattleSceneEnd caller;
		private int callBackType;

		public UpdateServerResultCallBack(BattleSceneEnd caller, int callBackType)
		{
			this.caller = caller;
			this.callBackType = callBackType;
		}

		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(success)
			{
				caller.countSuccessfulCallBack ++;
			}
			else
			{
				// Error code 0 resends the same save with a new callback of the same type. The
				// callback type chooses which singleton's updateToDb runs.
				if(appErrorCode == 0)         //connection problem
				{
					if(callBackType == CALLBACK_MONEY)
					{
						OwnedMoney.getInstance().updateToDb(new UpdateServerResultCallBack(caller, CALLBACK_MONEY));
					}
					else if(callBackType == CALLBACK_GENERAL_INFO)
					{
						Singleton<GeneralInfo>.Instance.updateToDb(new UpdateServerResultCallBack(caller, CALLBACK_GENERAL_INFO));
					}
					else if(callBackType == CALLBACK_BASIC_INFO)
					{
						Singleton<BasicInfo>.Instance.updateToDb(new UpdateServerResultCallBack(caller, CALLBACK_BASIC_INFO), true);
					}
				}
				else
				{
					//log in error
					SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" + ex.Message + " appErrorCode: " + appErrorCode + 
					                            " acctId: " + Singleton<BasicInfo>.Instance.acctId);
					
					// A money-save failure, for example, produces text like "OM: <exception
					// message> <code>".
					string source = callBackType == CALLBACK_MONEY ? "OM" :
									callBackType == CALLBACK_GENERAL_INFO ? "GI" :
									callBackType == CALLBACK_BASIC_INFO ? "BI" : "NONE";
					//show dialog
					string errorMessage = source + ": " + ex.Message + " " + appErrorCode;
					
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					GameObject instantiated = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog dialog = instantiated.GetComponent<BasicDialog>();
					dialog.dialogId = 100;
					// Passing caller as the listener sends the dialog's button press to
					// onDialogButtonClicked.
					dialog.startSingleButtonDialogWithText(errorMessage, caller, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Holds the submitted JSON and storage object so a code-0 failure can resubmit the identical
	/// record through the same GetStorageData.
	/// </summary>
	private class SubmitBattleRecordsCallBack: App42CallBack
	{
		private BattleSceneEnd caller;
		private GetStorageData getStorageData;
		private JSONObject battleRecordJSON;
		
		public SubmitBattleRecordsCallBack(BattleSceneEnd caller, GetStorageData getStorageData, JSONObject battleRecordJSON)
		{
			this.caller = caller;
			this.getStorageData = getStorageData;
			this.battleRecordJSON = battleRecordJSON;
		}
		
		public void OnSuccess(object response)
		{
		}
		
		public void OnException(Exception ex) {
			// The cast assumes the SDK reports an App42Exception. Any other exception type would
			// throw InvalidCastException here.
			App42Exception app42Ex = (App42Exception) ex;
			int appErrorCode = app42Ex.GetAppErrorCode();
			
			if(appErrorCode == 0)
			{
				//unsuccessful
				getStorageData.SubmitAttackRecord(battleRecordJSON, 
				                                  new SubmitBattleRecordsCallBack(caller, getStorageData, battleRecordJSON));
			}
			else
			{
				SendLog.getInstance().error("BattleSceneEnd -> SubmitBattleRecordsCallBack exception(appErrorCode != 0) : " + ex.Message);
			}
		}
	}

	private class SetMyAttackRecordToRevengedCallBack: App42CallBack
	{
		private BattleSceneEnd caller;
		private string docId;
		private string json;
		
		public SetMyAttackRecordToRevengedCallBack(BattleSceneEnd caller, string docId, string json)
		{
			this.caller = caller;
			this.docId = docId;
			this.json = json;
		}
		
		public void OnSuccess(object response)
		{
		}
		
		public void OnException(Exception ex) {
			App42Exception app42Ex = (App42Exception) ex;
			int appErrorCode = app42Ex.GetAppErrorCode();
			
			// On code 0 this callback is reused for the retry. Any other error is only logged.
			if(appErrorCode == 0)
			{
				//unsuccessful -> try again
				GetStorageData data = new GetStorageData();
				// Each retry builds a fresh GetStorageData, and setKeys must run on it before the
				// update call.
				data.setKeys();
				data.updateAttackRecordInBattleHistory(docId, json, this);
			}
			else
			{
				SendLog.getInstance().error("BattleSceneEnd -> SetMyAttackRecordToRevengedCallBack exception(appErrorCode != 0) : " + ex.Message);
			}
		}
	}

	private void makePvPBattleRecord()
	{
		// The record pulls its data from the game manager and GUI objects, found by exact name.
		BattleSceneStart bss = GameObject.Find("_Battle GM").GetComponent<BattleSceneStart>();
		BattleSceneGUI bsGui = GameObject.Find("GUI").GetComponent<BattleSceneGUI>();
		
		BattleSceneGetData bssGetData = GameObject.Find("_Pass Data To Battle Scene").GetComponent<BattleSceneGetData>();
		
		// Only the first construction of side 1 goes into the record, along with all of side 2.
		// The attack lists are copied to arrays at this moment.
		battleRecord = new BattleRecord(bssGetData.constructions1[0], bssGetData.constructions2,
		                                bss.attackRandomStartDelayP1.ToArray(), bss.attackRandomStartDelayP2.ToArray(),
		                                bsGui.heroAttacks.ToArray(), bsGui.abilityAttacks.ToArray());

		AttackRecord origin = bssGetData.attackRecord;
		// The defender succeeded exactly when this player lost, so defendSuccess is the inverse of
		// win.
		origin.defendSuccess = !winLossPopup.win;
		origin.battleRecord = battleRecord;
		
		GetStorageData data = new GetStorageData();
		data.setKeys();

		JSONObject json = origin.toJSON();
		data.SubmitAttackRecord(json, new SubmitBattleRecordsCallBack(this, data, json));
	}

	private void setMyAttackRecordToRevenged()
	{
		// The record's tag serves as the storage document id for the update.
		AttackRecord origin = battleSceneGetData.myAttackRecord;
		origin.isRevenged = true;

		string json = origin.toJSON().toString();
		string docId = origin.tag;

		GetStorageData data = new GetStorageData();
		data.setKeys();
		data.updateAttackRecordInBattleHistory(docId, json, new SetMyAttackRecordToRevengedCallBack(this, docId, json));
	}
}
