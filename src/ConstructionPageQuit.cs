/*
 * Saves owned items to the server before moving to the island scene. updateDbAndQuit shows a
 * loading toast and starts the update with this object as the callback. On success, onResult loads
 * IslandScene asynchronously. On failure it removes the toast and opens a one-button dialog with
 * id 100. Pressing that dialog's button calls updateToDb again, so each press retries the save.
 */
using System;
using UnityEngine;

public class ConstructionPageQuit : MonoBehaviour, ResultCallBack, BasicDialog.OnClickListener
{

	private GameObject loadingDialog;

	public void updateDbAndQuit ()
	{
		makeLoadingDialog ();
		Singleton<OwnedItem>.Instance.updateToDb (this);
	}

	void makeLoadingDialog ()
	{
		GameObject go = (GameObject)Resources.Load ("GUI/Toast Loading");
		loadingDialog = (GameObject)Instantiate (go);
		ToastLoading toast = loadingDialog.GetComponent<ToastLoading> ();
		toast.loadingMsg = LocalizationText.GetText ("updating server...");
	}

	void destroyLoadingDialog ()
	{
		// Resetting the field to null makes later calls do nothing until a new toast is created.
		if (loadingDialog != null) {
			Destroy (loadingDialog);
			loadingDialog = null;
		}
	}

	#region ResultCallBack implementation

	public void onResult (bool success, Exception ex, int appErrorCode)
	{
		if (success) {
			Application.LoadLevelAsync ("IslandScene");
		} else {
			// Error code 0 is shown as a connection failure; any other code is logged with the
			// exception message and account id, and the message plus code is shown.
			if (appErrorCode == 0) {
				GameObject go = (GameObject)Resources.Load ("GUI/BasicDialog");
				GameObject goDialog = (GameObject)Instantiate (go, Vector3.zero, Quaternion.identity);
				BasicDialog basicDialog = goDialog.GetComponent<BasicDialog> ();
				basicDialog.dialogId = 100;
				basicDialog.startSingleButtonDialogWithText ("No Internet Connection", this, null);
				destroyLoadingDialog ();
			} else {
				SendLog.getInstance ().error ("BattleSceneEndGame -> UpdateServerResultCallBack:" + ex.Message + " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
				String text = ex.Message + " " + appErrorCode;
				GameObject go = (GameObject)Resources.Load ("GUI/BasicDialog");
				GameObject goDialog = (GameObject)Instantiate (go, Vector3.zero, Quaternion.identity);
				BasicDialog basicDialog = goDialog.GetComponent<BasicDialog> ();
				basicDialog.dialogId = 100;
				basicDialog.startSingleButtonDialogWithText (text, this, null);
				destroyLoadingDialog ();
			}
		}
	}

	#endregion

	#region OnClickListener implementation

	public void onDialogButtonClicked (int buttonNumber, int dialogId, UnityEngine.GameObject dialog)
	{
		switch (dialogId) {
		// Only dialog 100 triggers a retry; any other id is ignored.
		case 100:
			Singleton<OwnedItem>.Instance.updateToDb (this);
			break;
		}
	}

	public void onYesNoDialogNoClicked (int dialogId, UnityEngine.GameObject dialog)
	{
	}

	#endregion
}
