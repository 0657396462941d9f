/*
 * Sells fixed gold packs for gems. The panel opens enlarged and shrinks in Update, and only then
 * does StartEvent fill in the texts and wire the buttons. Tapping a pack opens a yes/no prompt; on
 * yes, gems and gold change locally and are saved through updateToDb, and the nested callback
 * rolls them back if the save fails. hasBuyingDialog is the shared lock that ignores taps while a
 * prompt, notice or save is pending. Closing, by button -1 or a click outside, calls
 * setDialogFalseDelegate and destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopGoldPanel : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener 
{
	/// <summary>
	/// Ids given to spawned dialogs, so onDialogButtonClicked can tell the buy prompt from
	/// one-button notices.
	/// </summary>
	private const int DIALOG_ID_ASK_BUY = 55463;
	private const int DIALOG_ID_CLOSE_DIALOG = 96095;
	
	public BasicButton btnX;
	public BasicButton[] grids;
	public GUIText textTitle;
	
	public GUIText[] textGoldAmounts;
	public GUIText[] textGoldAmountsColor;
	public GUIText[] textPrices;
	public GUIText[] textSaveds;
	public Texture2D gemIcon;
	
	[HideInInspector]
	public SetDialogFalseDelegate setDialogFalseDelegate;
	
	
	/// <summary>
	/// Pack tables filled in StartEvent; index i of each array is one pack, and button ids 111 to
	/// 115 map to indexes 0 to 4.
	/// </summary>
	int[] _goldAmounts = null; 
	int[] _prices = null; 
	int[] _saved = null;
	
	GameObject loadingDialog;
	GameObject askBuyDialog;
	
	/// <summary>
	/// Balances saved just before a purchase, so that UpdateMoneyFailCallBack can put them back.
	/// </summary>
	int restoredGold;
	int restoredGem;
	int goldWantToBuy;
	int gemPrice;
	
	/// <summary>
	/// While true, onTouchUp drops every tap, including its click sound.
	/// </summary>
	bool hasBuyingDialog;
	/// <summary>
	/// Starts at 1.2 times the stored scale, and animatingShrink stays true until Update reaches
	/// originalScale.
	/// </summary>
	private float animEnlargeScale = 1.2f;
	private bool animatingShrink = true;
	
	
	void Awake() 
	{
		// Requires a ClickDialogOutside on the same object; a click outside then closes the panel
		// through quitPanel.
		this.clickDialogOutside = GetComponent<ClickDialogOutside>();
		this.clickDialogOutside.clickDialogOutsideDelegate = new ClickDialogOutsideDelegate(quitPanel);
		
		this.textTitle.text = LocalizationText.GetText("SHOP");
	}
	
	GUIText[] guiTxts;
	Vector3 originalScale;
	ClickDialogOutside clickDialogOutside;
	void Start()
	{
		this.originalScale = this.transform.localScale;
		this.transform.localScale = this.transform.localScale * this.animEnlargeScale;
		
		this.guiTxts = this.transform.GetComponentsInChildren<GUIText>();
		foreach (GUIText txt in this.guiTxts)
		{
			txt.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Called once from Update when the shrink ends, so the button and outside-click rects are
	/// reset at the final scale.
	/// </summary>
	void StartEvent()
	{
		// The update methods loop over each GUIText array's length, so no GUIText array may hold
		// more than five entries.
		_goldAmounts = new int[] {1000, 5400, 12000, 26000, 56000};
		_prices = new int[] {25, 50, 250, 500, 1000};
		_saved = new int[] { 0, 8, 20, 30, 40};
		
		updateGoldAmountsGUI();
		updatePricesGUI();
		updateSavedGUI();
		
		this.btnX.listener = this;
		this.btnX.resetRect();
		
		foreach (BasicButton btn in this.grids)
		{
			btn.listener = this;
			btn.resetRect();
		}
		
		foreach (GUIText txt in this.guiTxts)
		{
			txt.gameObject.SetActive(true);
		}
		
		this.clickDialogOutside.resetRect();
	}
	
	void Update()
	{
		if (animatingShrink)
		{
			Vector3 nowScale = this.transform.localScale;
			// Lerp from zero with t = deltaTime takes off 5 * deltaTime per axis, about 0.083 at
			// 60 fps, so 1.2 down to 1.0 takes about three frames.
			nowScale -= Vector3.Lerp(Vector3.zero, new Vector3(5, 5, 0), Time.deltaTime);
			this.transform.localScale = nowScale;
			// Snaps back on overshoot and runs StartEvent once, because animatingShrink is now
			// false.
			if (this.transform.localScale.x < this.originalScale.x)
			{
				this.transform.localScale = this.originalScale;
				this.animatingShrink = false;
				this.StartEvent();
			}
		}
	}
	
	
	void updateGoldAmountsGUI()
	{
		for (int index = 0; index < this.textGoldAmounts.Length; index++)
		{
			this.textGoldAmounts[index].text = this._goldAmounts[index].ToString() + " " + LocalizationText.GetText("GOLDS" ) ;
			this.textGoldAmountsColor[index].text =  this._goldAmounts[index].ToString() + " " + LocalizationText.GetText("GOLDS" );
		}
	}
	
	
	void updatePricesGUI()
	{
		for (int index = 0; index < this.textPrices.Length; index++)
		{
			this.textPrices[index].text = this._prices[index].ToString();
		}
	}
	
	void updateSavedGUI()
	{
		for (int index = 0; index < this.textSaveds.Length; index++)
		{
			// Index 2, for example, shows "Save", a line break, then "20%".
			this.textSaveds[index].text = "Save" + "\n" + _saved[index] + "%";
		}
	}
	
	public void onTouchUp(GameObject button, int buttonId)
	{
		if (!this.hasBuyingDialog)
		{
			switch (buttonId)
			{
			// -1 closes the panel; 111 to 115 buy packs 0 to 4; any other id only plays the click
			// sound.
			case -1:
				this.quitPanel();
				break;
			
			case 111:
				this.buyGold(this._goldAmounts[0], this._prices[0]);
				break;
			case 112:
				this.buyGold(this._goldAmounts[1], this._prices[1]);
				break;
			case 113:
				this.buyGold(this._goldAmounts[2], this._prices[2]);
				break;
			case 114:
				this.buyGold(this._goldAmounts[3], this._prices[3]);
				break;
			case 115:
				this.buyGold(this._goldAmounts[4], this._prices[4]);
				break;
			}
			Singleton<LoadAudio>.Instance.load();
		}
	}
	public void onTouchDown(GameObject button, int buttonId) { }
	
	
	void buyGold(int goldAmt, int gemPrice)
	{
		
		// Keeps only one buy prompt by destroying the previous one first.
		if (this.askBuyDialog != null) Destroy(this.askBuyDialog);
		
		this.goldWantToBuy = goldAmt;
		this.gemPrice = gemPrice;
		
		GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
		this.askBuyDialog = Instantiate(dialogPrefab) as GameObject;
		BasicDialog dialog = this.askBuyDialog.GetComponent<BasicDialog>();
		dialog.dialogId = DIALOG_ID_ASK_BUY;
		string text = "";
		// Word order differs by language: JP starts with the gem price, CH and CHS put the first
		// phrase before the price, and the rest put the first phrase before the gold amount.
		if (LocalizationText.GetLanguage() == "JP") 
		{
			text = this.gemPrice + LocalizationText.GetText("buy gold3") + this.goldWantToBuy + LocalizationText.GetText("buy gold2") +LocalizationText.GetText("buy gold1");
		}
		else if (LocalizationText.GetLanguage() == "CH" || LocalizationText.GetLanguage() == "CHS")
		{
			text = LocalizationText.GetText("buy gold1") + this.gemPrice + LocalizationText.GetText("buy gold3") + this.goldWantToBuy + LocalizationText.GetText("buy gold2");
		}
		else 
		{
			text = LocalizationText.GetText("buy gold1") + this.goldWantToBuy + LocalizationText.GetText("buy gold2") + this.gemPrice + LocalizationText.GetText("buy gold3");
		}
		dialog.startYesNoDialogWithText(text, this, this.gemIcon);
		Input.ResetInputAxes();
		
		this.hasBuyingDialog = true;
	}
	
	
	
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog) 
	{
		switch (dialogId)
		{
		case DIALOG_ID_ASK_BUY:
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			// Not enough gems shows a notice with the close id, and the lock stays set until that
			// notice is dismissed.
			if (ownedMoney.gem < this.gemPrice)
			{
				this.hasBuyingDialog = true;
				
				var prefab = Resources.Load("GUI/BasicDialog") as GameObject;
				var dialogGo = Instantiate(prefab) as GameObject;
				BasicDialog diag = dialogGo.GetComponent<BasicDialog>();
				diag.dialogId = DIALOG_ID_CLOSE_DIALOG;
				diag.startSingleButtonDialogWithText(LocalizationText.GetText("not enough gem"), this, null);
			}
			else
			{
				this.hasBuyingDialog = true;
				this.makeLoadingDialog();
				
				// Saves the old balances, then applies the purchase before the server replies.
				// E.g. 30 gems and 100 gold buying pack 0 becomes 5 gems and 1100 gold.
				this.restoredGold = ownedMoney.gold;
				this.restoredGem = ownedMoney.gem;
				
				ownedMoney.gem -= this.gemPrice;
				ownedMoney.gold += this.goldWantToBuy;

				// On success the callback refreshes the top bar, on failure it rolls back, and in
				// both cases it removes the loading toast.
				ownedMoney.updateToDb(new UpdateOwnedMoneyCallBack(this.setTopBarValues, this.UpdateMoneyFailCallBack, this));
				
				// Sends an analytics design event with the gold amount, player level, last
				// unlocked background type and new gold balance.
				GA.API.Design.NewEvent("Shop gold", this.goldWantToBuy, Singleton<BasicInfo>.Instance.level, GeneralInfo.Instance.lastUnlockedBgType, OwnedMoney.getInstance().gold);
			}
			Destroy(dialog);
			break;
			
		case DIALOG_ID_CLOSE_DIALOG:
			// Dismissing a notice releases the lock, so the packs can be tapped again.
			this.hasBuyingDialog = false;
			Destroy(dialog);
			break;
		}
	}
	
	
	/// <summary>
	/// Passes the updateToDb result back to the panel; caller gives it access to the lock and the
	/// loading toast.
	/// </summary>
	class UpdateOwnedMoneyCallBack : ResultCallBack {
		
		private ShopGoldPanel.ResultCallBackEvent resultCallBackSuccessEvent = null;
		private ShopGoldPanel.ResultCallBackEvent resultCallBackFailEvent = null;
		private ShopGoldPanel caller = null;
		
		public UpdateOwnedMoneyCallBack(ShopGoldPanel.ResultCallBackEvent resultCallBackSuccessEvent, ShopGoldPanel.ResultCallBackEvent resultCallBackFailEvent, ShopGoldPanel caller)
		{
			this.resultCallBackSuccessEvent = resultCallBackSuccessEvent;
			this.resultCallBackFailEvent = resultCallBackFailEvent;
			this.caller = caller;
		}
		
		public void onResult(bool success, Exception ex, int appErrorCode)
		{
			if(success)
			{
				// On success the lock clears at once. On failure it stays set until the error
				// notice, which carries the close id, is dismissed.
				if (this.resultCallBackSuccessEvent != null) resultCallBackSuccessEvent();
				this.caller.hasBuyingDialog = false;
			}
			else
			{
				if (this.resultCallBackFailEvent != null) resultCallBackFailEvent();

				// Code 0 shows a no-internet notice; any other code is logged with the account id
				// and shown as the message followed by the code.
				if (appErrorCode == 0)
				{
					var prefab = Resources.Load("GUI/BasicDialog") as GameObject;
					var dialogGo = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog dialog = dialogGo.GetComponent<BasicDialog>();
					dialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
					dialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), this.caller, null);
					Debug.Log(ex.Message);
				}
				else
				{
					SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" + ex.Message + " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
					var text = ex.Message + " " + appErrorCode;

					var prefab = Resources.Load("GUI/BasicDialog") as GameObject;
					var dialogGo = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog dialog = dialogGo.GetComponent<BasicDialog>();
					dialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
					dialog.startSingleButtonDialogWithText(text, this.caller, null);
				}
			}
			
			this.caller.destroyLoadingDialog();
			
		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
	{
		// Releases the lock through a coroutine 0.3 seconds later, so taps are still ignored
		// during that time.
		StartCoroutine(this.setHasBuyingDialogInDelay());
	}
	
	IEnumerator setHasBuyingDialogInDelay()
	{
		yield return new WaitForSeconds(0.3f);
		this.hasBuyingDialog = false;
	}
	
	public delegate void ResultCallBackEvent();
	
	void setTopBarValues()
	{
		OwnedMoney ownedMoney = OwnedMoney.getInstance();
		
		// Needs a scene object named "UI Top" with a UITopBarController; it shows the balances
		// after the local change.
		UITopBarController topBar = GameObject.Find("UI Top").GetComponent<UITopBarController>();
		topBar.setGold(ownedMoney.gold);
		topBar.setGem(ownedMoney.gem);
	}
	
	void UpdateMoneyFailCallBack()
	{
		OwnedMoney ownedMoney = OwnedMoney.getInstance();
		ownedMoney.gold = this.restoredGold;
		ownedMoney.gem = this.restoredGem;
	}
	
	void makeLoadingDialog()
	{
		// Keeps at most one toast by destroying an earlier one first.
		this.destroyLoadingDialog();
		
		GameObject prefab = Resources.Load("GUI/Toast Loading") as GameObject;
		this.loadingDialog = Instantiate(prefab) as GameObject;
		ToastLoading toast = this.loadingDialog.GetComponent<ToastLoading>();
		toast.loadingMsg = LocalizationText.GetText("updating server...");
	}
	
	
	void destroyLoadingDialog()
	{
		if (this.loadingDialog != null)
		{
			Destroy(this.loadingDialog);
			this.loadingDialog = null;
		}
	}
	
	void quitPanel()
	{
		if (setDialogFalseDelegate != null)
		{
			this.setDialogFalseDelegate();
		}
		Destroy(this.gameObject);
	}
	
}
