/*
 * Persists across scenes and marks the player online on start. On pause or quit it pushes basic
 * info, money, general info and owned items to the server, resending any that fail with an
 * internal server error. Returning from pause reloads scene 0 unless a purchase is under way or
 * stopRestartWhenPause is set.
 */
using UnityEngine;
using Soomla.Store.Example1;

public class GameEnterAndQuit : MonoBehaviour {

	private const int INTERNAL_SERVER_ERROR = 0;

	private int[] notificationAfterDays;
	
	//在 quitEvent() 方法做指定
	private static bool scheduled=false;
	
	//Added when the game is launched from IFacebook SDK, which will then cause the game to restart. Since these two are different logic, I want to disable this restart behavior.
	public static bool stopRestartWhenPause = false;

	void Awake ()
	{
		DontDestroyOnLoad(this);
		// Destroy takes effect at the end of the frame, so a duplicate copy still runs the rest of
		// Awake, including inEvent.
		if (FindObjectsOfType(GetType()).Length > 1)
		{
		    Destroy(gameObject);
		}
		//設置notificationAfterDays
		notificationAfterDays = new int[]{3,7,14,30};
		
		//Screen
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//事件判斷
		inEvent();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {
			quitEvent ();
		} else {
			if (!ShopGemPanel.isBuying && !stopRestartWhenPause) {
				// Scene 0 is loaded afresh, restarting the game flow.
				Application.LoadLevel (0);
			}
		}
	}

	void OnApplicationQuit(){
		
		// While ShopGemPanel.isBuying is set, quitting pushes nothing.
		if(!ShopGemPanel.isBuying){
			quitEvent();
		}
	}
	
	private void cancelAllNotification(){
		scheduled = false;
	}
	
	private void inEvent(){
		cancelAllNotification();
		Singleton<BasicInfo>.Instance.updateToDb(new SetOnlineToTrueCallBack(), true);
	}
	
	/// <summary>
	/// Schedules notifications once until inEvent clears scheduled, then starts the four saves,
	/// each with its own retrying callback.
	/// </summary>
	private void quitEvent(){

		//schedule local notification
		if(!scheduled){
			scheduleLocalNotification();
			scheduled = true;
		}

		Singleton<BasicInfo>.Instance.updateToDb(new UpdateDbResultCallback(UpdateDbResultCallback.CallBackBasicInfo), false);
		OwnedMoney.getInstance().updateToDb(new UpdateDbResultCallback(UpdateDbResultCallback.CallBackMoney));
		Singleton<GeneralInfo>.Instance.updateToDb(new UpdateDbResultCallback(UpdateDbResultCallback.CallBackGeneralInfo));
		Singleton<OwnedItem>.Instance.updateToDb(new UpdateDbResultCallback(UpdateDbResultCallback.CallBackOwnedItem));
	}
	
	private void scheduleLocalNotification(){
	}

	
	/// <summary>
	/// callBackType picks which store to resave. A retry happens only when the failure carries an
	/// exception and error code 0; it passes this same callback again, so each such failure brings
	/// another attempt.
	/// </summary>
	private class UpdateDbResultCallback : ResultCallBack
	{
		
		public const int CallBackBasicInfo = 1;
		public const int CallBackMoney = 2;
		public const int CallBackGeneralInfo = 3;
		public const int CallBackOwnedItem = 4;

		private int callBackType;
		
		public UpdateDbResultCallback(int callBackType){
			this.callBackType = callBackType;
		}
		
		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(!success && ex != null && appErrorCode == INTERNAL_SERVER_ERROR){
				switch(callBackType){
				case CallBackBasicInfo:
					Singleton<BasicInfo>.Instance.updateToDb(this, false);
					break;
				case CallBackMoney:
					OwnedMoney.getInstance().updateToDb(this);
					break;
				case CallBackGeneralInfo:
					Singleton<GeneralInfo>.Instance.updateToDb(this);
					break;
				case CallBackOwnedItem:
					Singleton<OwnedItem>.Instance.updateToDb(this);
					break;
				}
			}
		}
	}
	
	private class SetOnlineToTrueCallBack : ResultCallBack
	{
		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(!success && ex != null && appErrorCode == INTERNAL_SERVER_ERROR){
				Singleton<BasicInfo>.Instance.updateToDb(this, true);
			}
		}
	}
}
