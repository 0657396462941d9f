/*
 * Lists five gem packs and buys them through the Soomla store. Start calls StartEvent, which fills
 * the pack texts from three parallel arrays and sets this panel as listener of the close and grid
 * buttons. When SaleHandler reports time left, StartEvent also replaces packs 4 and 5 with sale
 * panels that run a countdown. The store is initialised once per run behind a static flag, while
 * its billing service starts on every StartEvent and stops in OnDisable and quitPanel. onResult
 * shows a dialog on failure, and the no-internet dialog retries OwnedMoney.updateToDb.
 */
using UnityEngine;
using System;
using System.Collections;
using Soomla;
using Soomla.Store.Example1;


namespace Soomla.Store.Example1
{
	public class ShopGemPanel : MonoBehaviour, ResultCallBack, BasicButton.OnTouchListener, BasicDialog.OnClickListener {
		/// <summary>
		/// Negative ids let onDialogButtonClicked tell this panel's two dialogs apart.
		/// </summary>
		private const int DIALOG_ID_UPDATE_MONEY_NO_INTERNET = -22913;
		private const int DIALOG_ID_CLOSE_DIALOG = -22914;
		
		/// <summary>
		/// Static and shared by every panel; while it is true, onTouchUp ignores all buttons, X
		/// included. This class only ever sets it to true.
		/// </summary>
		public static bool isBuying;
		
		public BasicButton btnX;
		public BasicButton[] grids;
		public BasicButton panel4InSale, panel5InSale;	// Panel to buy gem package in time limit sale
		public GUIText textTitle;
		public GUIText[] textGemAmounts;
		public GUIText[] textGemAmountsColor;	// To make exact same look white and color version, for visual purposes
		public GUIText[] textPrices;
		public GUIText[] textSaveds;
		/// <summary>
		/// Called by quitPanel when set.
		/// </summary>
		[HideInInspector]
		public SetDialogFalseDelegate setDialogFalseDelegate;
		
		/// <summary>
		/// handler is built with the first panel that opens and kept for any later ones.
		/// </summary>
		private static bool SoomlaStoreInitialized = false;
		private static ExampleEventHandler handler;
		
		/// <summary>
		/// Parallel arrays indexed 0–4, one entry per pack; the text arrays must be no longer than
		/// 5, because the update loops run to their Length.
		/// </summary>
		private int[] _gemAmounts;
		private float[] _prices;				// in USD
		private int[] _saved;					// in % for extra bonus
		
		// Texts to set manually
		public GUIText package5GemText, package5GemTextShadow;
		public GUIText package5SavedText;
		public GUIText package5PriceText;
		public GUIText package4NewPriceText, package4NewPriceTextShadow;
		public GUIText package4OldPriceText;
		public GUIText package4GemText, package4GemTextShadow;
		public GUIText timeLimitText;
		
		private ClickDialogOutside clickDialogOutside;
		private SaleHandler saleHandler;
		
		void Awake() {
			clickDialogOutside = GetComponent<ClickDialogOutside>();
			clickDialogOutside.clickDialogOutsideDelegate = quitPanel;
			
			textTitle.text = LocalizationText.GetText("SHOP");
		}
		
		void Start () {
			StartEvent();
		}
		
		void StartEvent() {
			// Pack index 2, for example, shows "290 GEMS", "$9.99" and "+15% Bonus".
			_gemAmounts = new int[5] {50, 130, 290, 630, 1360};
			_prices = new float[5] {1.99f, 4.99f, 9.99f, 19.99f, 39.99f};
			_saved = new int[5] {0, 3, 15, 25, 35};
			
			updateGemAmountsGUI();
			updatePricesGUI();
			updateSavedGUI();
			
			btnX.listener = this;
			btnX.resetRect();
			
			foreach (BasicButton btn in grids) {
				btn.listener = this;
				btn.resetRect();
			}
			
			saleHandler = new SaleHandler();
			// -1 means no sale is running.
			int timeLeftSec = saleHandler.getSaleTimeLeft();
			if (timeLeftSec != -1) {
				setSaleGUI();
			}
			
			clickDialogOutside.resetRect();
			
			// Soomla
			if (!SoomlaStoreInitialized) {
				handler = new ExampleEventHandler(this);
				SoomlaStore.Initialize(new MuffinRushAssets());
				
				SoomlaStoreInitialized = true;
			}
			
			SoomlaStore.StartIabServiceInBg();
		}
		
		void OnDisable() {
			SoomlaStore.StopIabServiceInBg();
		}
		
		void updateGemAmountsGUI() {
			for (int i = 0; i < textGemAmounts.Length; i++) {
				textGemAmounts[i].text = _gemAmounts[i].ToString() + " " + LocalizationText.GetText("GEMS");
				textGemAmountsColor[i].text = textGemAmounts[i].text;
			}
		}
		
		void updatePricesGUI() {
			for (int i = 0; i < textPrices.Length; i++) {
				textPrices[i].text = "$" + _prices[i];
			}
		}
		
		void updateSavedGUI() {
			for (int i = 0; i < textSaveds.Length; i++) {
				textSaveds[i].text = "+" + _saved[i] + "%\nBonus";
			}
		}
		
		// Time-limit sale
		void setSaleGUI() {
			// Set inactive packs 4 and 5
			grids[3].gameObject.SetActive(false);
			grids[4].gameObject.SetActive(false);
			// Grid slots 3 and 4 are replaced by the sale panels. Pack 5 keeps its normal amount,
			// bonus and price, while pack 4 shows the gem amount of GEM_PACK_660_SALE with its
			// normal price as the old price.
			panel4InSale.gameObject.SetActive(true);
			panel5InSale.gameObject.SetActive(true);
			
			panel4InSale.listener = this;
			panel5InSale.listener = this;
			panel4InSale.resetRect();
			panel5InSale.resetRect();
			
			package5GemText.text = _gemAmounts[4].ToString() + " " + LocalizationText.GetText("GEMS");
			package5GemTextShadow.text = package5GemText.text;
			package5SavedText.text = "+" + _saved[4] + "%\nBonus";
			package5PriceText.text = textPrices[4].text = "$" + _prices[4];
			
			package4NewPriceText.text = LocalizationText.GetText("sale dialog new price");
			package4NewPriceTextShadow.text = package4NewPriceText.text;
			package4OldPriceText.text = "(" + LocalizationText.GetText("sale dialog old price") + "$" + _prices[3] + ")";
			package4GemText.text = MuffinRushAssets.GEM_PACK_660_SALE.CurrencyAmount.ToString() + " " + LocalizationText.GetText("GEMS");
			package4GemTextShadow.text = package4GemText.text;
			
			// Set time left in sale
			StartCoroutine(setLimitedTimeGUI());
		}
		
		// Clock countdown
		IEnumerator setLimitedTimeGUI() {
			// Reads the remaining time afresh every second: 125 s shows 02:05. Once the time
			// reaches -1, the normal grids return and the sale panels hide.
			int timeLeftSec = saleHandler.getSaleTimeLeft();
			if (timeLeftSec != -1) {
				// Clock
				int min = timeLeftSec / 60;
				int sec = timeLeftSec % 60;
				timeLimitText.text = LocalizationText.GetText("time limit") + min.ToString("00") + ":" + sec.ToString("00");
				
				yield return new WaitForSeconds(1);
				// Starts a new coroutine instead of looping, so each instance ends after one tick.
				StartCoroutine(setLimitedTimeGUI());
			}
			else {
				// Set active back
				grids[3].gameObject.SetActive(true);
				grids[4].gameObject.SetActive(true);
				panel4InSale.gameObject.SetActive(false);
				panel5InSale.gameObject.SetActive(false);
			}
			
			yield return false;
		}
		
		
		public void onTouchUp (GameObject button, int buttonId) {
			// While a purchase is pending, no button works.
			if (isBuying) {
				return;
			}
			
			switch (buttonId) {
			
			case (int)BUTTON_TYPE.X: {
				quitPanel();
				break;
			}
				
			// P1–P6 map to pack indices 0–5 of ExampleLocalStoreInfo.VirtualCurrencyPacks.
			case (int)BUTTON_TYPE.P1: {
				buyProduct(0);
				break;
			}
			
			case (int)BUTTON_TYPE.P2: {
				buyProduct(1);
				break;
			}
			
			case (int)BUTTON_TYPE.P3: {
				buyProduct(2);
				break;
			}

			case (int)BUTTON_TYPE.P4: {
				buyProduct(3);
				break;
			}

			case (int)BUTTON_TYPE.P5: {
				buyProduct(4);
				break;
			}

			case (int)BUTTON_TYPE.P6: {
				buyProduct(5);
				break;
			}
				
			}
			
			LoadAudio.Instance.load();
		}
		
		public void onTouchDown (GameObject button, int buttonId) {
			
		}
		
		/// <summary>
		/// A failed lookup is logged and leaves pack null; the NullReferenceException from
		/// pack.ItemId is then caught and logged as well. isBuying and the analytics event follow
		/// either way.
		/// </summary>
		private void buyProduct(int packIndex) {
			VirtualCurrencyPack pack = null;
			try {
				pack = ExampleLocalStoreInfo.VirtualCurrencyPacks[packIndex];
			} catch (Exception e) {
				SendLog.getInstance().debug("cp: " + e.Message);
			}
			
			try {
				StoreInventory.BuyItem(pack.ItemId);
			}
			catch(Exception e) {
				Debug.Log("SOOMLA/UNITY " + e.Message);
			}
			
			isBuying = true;
			// Analytics records the pack index, player level, last unlocked background type and
			// current gem count.
			GA.API.Design.NewEvent("Try shop Gem", packIndex, Singleton<BasicInfo>.Instance.level, Singleton<GeneralInfo>.Instance.lastUnlockedBgType, OwnedMoney.getInstance().gem);
		}
		
		private void quitPanel() {
			SoomlaStore.StopIabServiceInBg();
			
			if (setDialogFalseDelegate != null) {
				setDialogFalseDelegate();
			}
			
			Destroy(this.gameObject);
		}
		
		/// <summary>
		/// Success does nothing; error code 0 opens a retry dialog, and any other code is logged
		/// with the account id and shown as message plus code.
		/// </summary>
		public void onResult (bool success, Exception ex, int appErrorCode) {
			if (success) {
				return;
			}
			
			if (appErrorCode == 0) {
				GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				
				GameObject temp = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				BasicDialog dialog = temp.GetComponent<BasicDialog>();	
				
				dialog.dialogId = DIALOG_ID_UPDATE_MONEY_NO_INTERNET;
				dialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), this);
			}
			else {
				SendLog.getInstance().error("ChooseEggPanel -> UpdateOwnedMoneyCallBack:" + ex.Message + 
				                            " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
				
				string s = ex.Message + " " + appErrorCode;
				
				GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;		
				
				GameObject temp = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				BasicDialog dialog = temp.GetComponent<BasicDialog>();	
				
				dialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
				dialog.startSingleButtonDialogWithText(s, this);
			}
		}
		
		
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog) {
			switch (dialogId) {
			case DIALOG_ID_UPDATE_MONEY_NO_INTERNET:
				// Passing this as callback makes the retry report back to onResult, so a failed
				// retry brings up the same dialog again.
				OwnedMoney.getInstance().updateToDb(this);
				Destroy(dialog);
				break;
				
			case DIALOG_ID_CLOSE_DIALOG:
				Destroy(dialog);
				break;
			}
		}
		
		public void onYesNoDialogNoClicked(int dialogId, GameObject dialog) {
			
		}
		
	}
}
