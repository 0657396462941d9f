using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

/// <summary>
/// The opening scene's script. It first checks the version document, then loads the player's account; a
/// device with no account is asked for a name, which must be free, and gets a new account. Then the
/// island scene is asked for.
/// </summary>
public class LoginSceneStart : MonoBehaviour, ResultCallBack {

	private const int INTERNAL_SERVER_ERROR = 0;
	private const int NOT_FOUND = 2601;
	private const int TABLE_NUMBER = 4;

	private GetStorageData getStorageData;
	private bool askName = false;
	private bool checkingName = false;
	private string userName = "";
	private string message = "";

	void Start () {
		getStorageData = new GetStorageData ();
		getStorageData.setKeys ();
		getStorageData.GetVersionData (new VersionCallBack (this));
	}

	/// <summary>
	/// BasicInfo's answer: a found account loads the other three documents, a missing one asks for a name.
	/// </summary>
	public void onResult (bool success, System.Exception ex, int appErrorCode) {
		if (success) {
			LoadCallBack loadCallBack = new LoadCallBack ();
			Singleton<GeneralInfo>.Instance.SyncDataFromDb (loadCallBack.forTable (0));
			OwnedMoney.getInstance ().SyncDataFromDb (loadCallBack.forTable (1));
			Singleton<OwnedItem>.Instance.SyncDataFromDb (loadCallBack.forTable (2));
		} else if (appErrorCode == NOT_FOUND) {
			askName = true;
		} else if (appErrorCode == INTERNAL_SERVER_ERROR) {
			Singleton<BasicInfo>.Instance.SyncDataFromDb (this);
		} else {
			message = ex.Message;
		}
	}

	void OnGUI () {
		if (!askName) {
			return;
		}
		float w = Screen.width;
		float h = Screen.height;
		GUI.Label (new Rect (w * 0.3f, h * 0.3f, w * 0.4f, h * 0.08f), "Enter your name");
		userName = GUI.TextField (new Rect (w * 0.3f, h * 0.4f, w * 0.4f, h * 0.08f), userName, 16);
		if (GUI.Button (new Rect (w * 0.4f, h * 0.52f, w * 0.2f, h * 0.1f), "OK") && !checkingName) {
			userName = userName.Trim ();
			if (userName.Length == 0) {
				message = "Please enter a name.";
			} else {
				checkingName = true;
				message = "";
				getStorageData.GetCountOfName (userName, new CountOfNameCallBack (this));
			}
		}
		GUI.Label (new Rect (w * 0.2f, h * 0.66f, w * 0.6f, h * 0.08f), message);
	}

	private void openNewAcct () {
		getStorageData.openNewAcct (Singleton<BasicInfo>.Instance.acctId, userName, new OpenAcctCallBack (this));
	}

	/// <summary>
	/// With the account loaded, the opening scene's other objects are set going (entering marks the
	/// account online, so it must not come before the load) and kept across the load, as the plugin
	/// answers PushNotification later; then the island is asked for.
	/// </summary>
	private static void toIslandScene () {
		new GameObject ("GameEnterAndQuit").AddComponent<GameEnterAndQuit> ();
		new GameObject ("EnergyRefill").AddComponent<EnergyFiller> ();
		DontDestroyOnLoad (new GameObject ("PushNotification").AddComponent<PushNotification> ());
		Application.LoadLevel ("IslandScene");
	}

	/// <summary>
	/// The newest version document: a minimum version above this one asks for the update and goes no
	/// further; a sale version not seen yet starts a sale. With no document the account is loaded all the same.
	/// </summary>
	class VersionCallBack : App42CallBack, BasicDialog.OnClickListener {
		LoginSceneStart caller;
		public VersionCallBack (LoginSceneStart caller) {
			this.caller = caller;
		}
		public void OnSuccess (object response) {
			System.Collections.Generic.IList<Storage.JSONDocument> docs = ((Storage)response).GetJsonDocList ();
			JSONObject json = new JSONObject (docs[docs.Count - 1].GetJsonDoc ());
			if (System.Convert.ToInt32 (json.getString ("minVersion")) > Const.VERSION) {
				GameObject dialog = Instantiate (Resources.Load ("GUI/BasicDialog")) as GameObject;
				dialog.GetComponent<BasicDialog> ().startSingleButtonDialogWithText ("A new version is out. Please update the game.", this);
				return;
			}
			int saleVersion = System.Convert.ToInt32 (json.getString ("saleVersion"));
			if (saleVersion > PlayerPrefs.GetInt (SaleHandler.PREF_LAST_SALE_VERSION)) {
				PlayerPrefs.SetInt (SaleHandler.PREF_LAST_SALE_VERSION, saleVersion);
				PlayerPrefs.SetString (SaleHandler.PREF_LAST_SALE_START_TIME, System.DateTime.Now.ToString ());
			}
			Singleton<BasicInfo>.Instance.SyncDataFromDb (caller);
		}
		public void OnException (System.Exception ex) {
			int appErrorCode = ((App42Exception)ex).GetAppErrorCode ();
			if (appErrorCode == NOT_FOUND) {
				Singleton<BasicInfo>.Instance.SyncDataFromDb (caller);
			} else if (appErrorCode == INTERNAL_SERVER_ERROR) {
				caller.getStorageData.GetVersionData (this);
			} else {
				caller.message = ex.Message;
			}
		}
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog) {
			Application.OpenURL (new OpenAppStore ().getAppStoreUrl ());
		}
		public void onYesNoDialogNoClicked (int dialogId, GameObject dialog) {
		}
	}

	/// <summary>
	/// A name is free when no account holds it.
	/// </summary>
	class CountOfNameCallBack : App42CallBack {
		LoginSceneStart caller;
		public CountOfNameCallBack (LoginSceneStart caller) {
			this.caller = caller;
		}
		public void OnSuccess (object response) {
			caller.checkingName = false;
			if (((Storage)response).GetRecordCount () == 0) {
				caller.openNewAcct ();
			} else {
				caller.message = "This name is taken.";
			}
		}
		public void OnException (System.Exception ex) {
			caller.checkingName = false;
			caller.message = ex.Message;
		}
	}

	/// <summary>
	/// openNewAcct inserts the four documents with this one callback; the island comes after the last.
	/// </summary>
	class OpenAcctCallBack : App42CallBack {
		LoginSceneStart caller;
		int inserted = 0;
		public OpenAcctCallBack (LoginSceneStart caller) {
			this.caller = caller;
		}
		public void OnSuccess (object response) {
			inserted++;
			if (inserted == TABLE_NUMBER) {
				caller.askName = false;
				toIslandScene ();
			}
		}
		public void OnException (System.Exception ex) {
			caller.message = ex.Message;
		}
	}

	/// <summary>
	/// Counts the three loads of a returning player; one that fails for no connection is asked again.
	/// </summary>
	class LoadCallBack {
		int loaded = 0;

		public ResultCallBack forTable (int table) {
			return new TableCallBack (this, table);
		}

		class TableCallBack : ResultCallBack {
			LoadCallBack counter;
			int table;
			public TableCallBack (LoadCallBack counter, int table) {
				this.counter = counter;
				this.table = table;
			}
			public void onResult (bool success, System.Exception ex, int appErrorCode) {
				if (success) {
					counter.loaded++;
					if (counter.loaded == TABLE_NUMBER - 1) {
						toIslandScene ();
					}
				} else if (appErrorCode == INTERNAL_SERVER_ERROR) {
					if (table == 0) {
						Singleton<GeneralInfo>.Instance.SyncDataFromDb (this);
					} else if (table == 1) {
						OwnedMoney.getInstance ().SyncDataFromDb (this);
					} else {
						Singleton<OwnedItem>.Instance.SyncDataFromDb (this);
					}
				}
			}
		}
	}
}
