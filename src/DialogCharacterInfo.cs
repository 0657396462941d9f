/*
 * Shows one character's stats and description either as an info panel or as a level-up panel, and
 * runs the paid level-up purchase. setDb must supply both databases before either mode is opened,
 * since setLabelData reads from them; setCharacterInfoDialog and setCharacterLevelUpDialog then
 * switch which parts are visible and refill the labels. Buttons wired in Awake report to onTouchUp
 * by id, confirmation dialogs report back to onDialogButtonClicked by dialog id, and a confirmed
 * purchase goes through buyUpgrade. The purchase completes only after both the money and the
 * owned-item server updates succeed, counted in countSuccess by UpgradeUpdateDbCallBack, whose
 * failure dialogs resend the single update that failed.
 */
using UnityEngine;

/// <summary>
/// Dialog character info. Changing between info dialog and level-up dialog. 
/// DialogCharacterInfo should always reference to a character data based on it's character type/id & current character level.
/// Should message by setCharacterInfoDialog and setCharacterLevelUpDialog.
/// </summary>
public class DialogCharacterInfo : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener 
{
	/// <summary>
	/// Ids set on BasicDialogs this object listens to, so onDialogButtonClicked can tell the
	/// purchase confirmation from a dialog that only closes.
	/// </summary>
	private const int DIALOG_ID_LV_UP_YES = 82421;
	private const int DIALOG_ID_CLOSE_DIALOG = 82422;
	/// <summary>
	/// Shared by all instances: true while a dialog is enabled, cleared when one is disabled or
	/// destroyed.
	/// </summary>
	private static bool isActive = false;
	
	public GUIStyle guiStyleDescriptionText;
	public interface EventCallBack
	{
		void onInfoDialogExit(GameObject dialog);
	}	
	/// <summary>
	/// Told when the tick or close button is pressed; may be null.
	/// </summary>
	public EventCallBack callBack;

	private Transform uiMovable;
	private GameObject uiLevelUp;
	/// <summary>
	/// Local positions for uiMovable in each mode; setMovablePostion applies them.
	/// </summary>
	public Vector2 movablePositionInInfoDialog = Vector2.zero;
	public Vector2 movablePositionInLevelUpDialog;

	private Rect descriptionTextRect;
	private string charDesc;

	private Rect iconHeadRect;
	[HideInInspector]
	public Texture2D texIconHead;
	[HideInInspector]
	public int mCharType;
	[HideInInspector]
	public int mCurrentLevel;

	public GUIText labelCharacterName;
	public GUIText labelMinLvToBuy;
	public GUIText labelAtk;
	public GUIText labelAtkLvUp;
	public GUIText labelDef;
	public GUIText labelDefLvUp;
	public GUIText labelHp;
	public GUIText labelHpLvUp;
	public GUIText labelSpeed;
	public GUIText labelSpeedLvUp;
	public GUIText labelGoldLvUp;

	public GUIText labelCurLv;
	public GUIText labelNextLv;
	public GUIText labelLvUpAmt;

    public BasicButton btnLvUpAmtPlus;
    public BasicButton btnLvUpAmtMinus;
    
    public GUIText textMass;
    public GUIText textHp;
    public GUIText textAtkSpeed;
    public GUIText textDmg;
	private Transform btnLvUp;
	private Transform btnTick;
	private Transform btnX;

	public CharacterDataDb cDataDb;
	public CharacterDescriptionDb cDescriptionDb;
	/// <summary>
	/// Invoked with charId after both server updates succeed; may be null.
	/// </summary>
	public UpgradeSuccessDelegate upgradeSuccessDelegate;
	public Texture2D coinTex;
	private int charId;
	/// number of times await server respond successfully.
	private int countSuccess = 0;
	/// <summary>
	/// Both the OwnedMoney and the OwnedItem updates must succeed before the purchase is treated as
	/// complete.
	/// </summary>
	private const int serverNumberNeededForUpdate = 2;
	/// Whether it's the info mode or the level-up mode.
	private bool isInfo = true;

	/// purchase amount of the lvUp.
	int lvUpAmt = 1;
	/// price of destined lvUp price.
	int price = 99999;

    /// <summary>
    /// Finds the child buttons and registers this object as their listener; ids 1 to 5 are the
    /// values onTouchUp switches on.
    /// </summary>
    private void Awake()
    {
        uiMovable = transform.Find("ui movable");
        uiLevelUp = transform.Find("ui level-up").gameObject;

        btnLvUp = transform.Find("btnLvUp");
        btnTick = transform.Find("btnTick");
        btnX = transform.Find("btnX");

        BasicButton bsBtnLvUp = (BasicButton)btnLvUp.GetComponent(typeof(BasicButton));
        BasicButton bsBtnTick = (BasicButton)btnTick.GetComponent(typeof(BasicButton));
        BasicButton bsBtnX = (BasicButton)btnX.GetComponent(typeof(BasicButton));

        bsBtnLvUp.id = 1;
        bsBtnLvUp.listener = this;

        bsBtnTick.id = 2;
        bsBtnTick.listener = this;

        bsBtnX.id = 3;
        bsBtnX.listener = this;

        btnLvUpAmtPlus.id = 4;
        btnLvUpAmtPlus.listener = this;

        btnLvUpAmtMinus.id = 5;
        btnLvUpAmtMinus.listener = this;
    }

    

	// Use this for initialization
	void Start () {
		Transform cbBox = transform.Find("characterBox");
		Renderer r = cbBox.GetComponent<Renderer>();

		Vector2 topPosScr = (Vector2)Camera.main.WorldToScreenPoint(transform.Find("characterBox left top").position);
		Vector2 bottomPosScr = (Vector2)Camera.main.WorldToScreenPoint(transform.Find("characterBox bottom right").position);
		
		float YTop = topPosScr.y;
		float XLeft = topPosScr.x;
		float YBottom = bottomPosScr.y;
		float XRight = bottomPosScr.x;
		
		// GUI rects measure y from the top of the screen while WorldToScreenPoint measures from
		// the bottom, hence Screen.height minus the y; e.g. screen height 800 and a top corner at
		// y 600 give a rect top of 200. Abs keeps the size positive whichever corner is higher.
		iconHeadRect = new Rect(XLeft, Screen.height - YTop, Mathf.Abs(XRight - XLeft), Mathf.Abs(YBottom - YTop));
		
		Vector2 topPosScrDescText = (Vector2)transform.Find("ui info").Find("top left").position;
		Vector2 bottomPosScrDescText = (Vector2)transform.Find("ui info").Find("bottom right").position;
		topPosScrDescText = (Vector2)Camera.main.WorldToScreenPoint(topPosScrDescText);
		bottomPosScrDescText = (Vector2)Camera.main.WorldToScreenPoint(bottomPosScrDescText);
		
		float YTopDescText = topPosScrDescText.y;
		float XLeftDescText = topPosScrDescText.x;
		float YBottomDescText = bottomPosScrDescText.y;
		float XRightDescText = bottomPosScrDescText.x;
		
		descriptionTextRect = new Rect(XLeftDescText, Screen.height - YTopDescText, Mathf.Abs(XRightDescText - XLeftDescText),
		                               Mathf.Abs(YBottomDescText - YTopDescText));
		
		// set min level to buy
		int lvMinToBuy = CharacterBuy.getInstance().getMinLvToBuy(mCharType);
		labelMinLvToBuy.text = LocalizationText.GetText("min lv to buy") + " " + lvMinToBuy; 
		
		// set non-number labels
		this.textMass.text = LocalizationText.GetText("mass");
		textHp.text = LocalizationText.GetText("hp");
		textAtkSpeed.text = LocalizationText.GetText("atk speed");
		textDmg.text = LocalizationText.GetText("damage");
	}
	
	void OnEnable() {
		isActive = true;
	}

    void OnDestroy()
    {
        isActive = false;
    }

    void OnDisable()
    {
        isActive = false;
    }

	public void setCallBack(EventCallBack callback){
		this.callBack = callback;
	}
	
	public void setDb(CharacterDataDb cDataDb, CharacterDescriptionDb cDescriptionDb){	
		this.cDataDb = cDataDb;
		this.cDescriptionDb = cDescriptionDb;
	}
	
	/// <summary>
	/// Info mode. It moves uiMovable back and shows "ui info" again, which
	/// setCharacterLevelUpDialog moves and hides.
	/// </summary>
	public void setCharacterInfoDialog(int charType, int currentLv, Texture2D headIcon){
		isInfo = true;
		uiLevelUp.SetActive(false);
		setMovablePostion(movablePositionInInfoDialog);
		transform.Find("ui info").gameObject.SetActive(true);
		btnTick.gameObject.SetActive(true);
		btnLvUp.gameObject.SetActive(false);
		btnLvUpAmtPlus.gameObject.SetActive(false);
		btnLvUpAmtMinus.gameObject.SetActive(false);
		setLabelData(charType, currentLv, headIcon);
	}
	
	public void setCharacterLevelUpDialog(int charType, int currentLv, Texture2D headIcon){
		// charId is set only here, so buyUpgrade and the success delegate use the type last shown
		// in level-up mode.
		charId = charType;
		
		isInfo = false;
		
		uiLevelUp.SetActive(true);
		setMovablePostion(movablePositionInLevelUpDialog);
		btnLvUp.gameObject.SetActive(true);
		btnTick.gameObject.SetActive(false);
		btnLvUpAmtPlus.gameObject.SetActive(true);
		btnLvUpAmtMinus.gameObject.SetActive(true);
		Transform infoDialog = transform.Find("ui info");
		infoDialog.gameObject.SetActive(false);
		setLabelData(charType, currentLv, headIcon);

		// Price for raising currentLv by lvUpAmt levels; it is also the amount checked and charged
		// on purchase.
		price = CharacterBuy.getInstance().getLvUpPrice(charType, currentLv, lvUpAmt);
		labelGoldLvUp.text = "" + price;
    }
	
	/// <summary>
	/// Fills the name, description and current stats from the databases for currentLv, and the
	/// preview stats for currentLv + lvUpAmt. If the database has no data for that target level,
	/// the preview and level labels keep their earlier text.
	/// </summary>
	private void setLabelData(int charType, int currentLv, Texture2D headIcon){
		mCharType = charType;
		mCurrentLevel = currentLv;
		
		texIconHead = headIcon;
		
		CharacterDescription charDes = cDescriptionDb.getCharacterDescription(charType);
		labelCharacterName.text = charDes.name.ToUpper();
		/// coose between two descriptions
		charDesc = charDes.longDescription != null? charDes.longDescription : charDes.shortDescription;
		
		CharacterData cData = cDataDb.getCharacterData(charType, currentLv);
		labelAtk.text = cData.dmg.ToString();
		labelHp.text = cData.hp.ToString();
		labelSpeed.text = cData.attackSpeed.ToString();
		labelDef.text = cData.mass.ToString();
		
		// labelLvUpAmt shows the current step even when no preview data exists.
		labelLvUpAmt.text = lvUpAmt.ToString();
    	
		
		CharacterData cDataLvUp = cDataDb.getCharacterData(charType, currentLv + lvUpAmt);
		
		if(cDataLvUp != null){
			labelAtkLvUp.text = cDataLvUp.dmg.ToString();
			labelHpLvUp.text = cDataLvUp.hp.ToString();
			labelSpeedLvUp.text = cDataLvUp.attackSpeed.ToString();
			labelDefLvUp.text = cDataLvUp.mass.ToString();
			
			labelCurLv.text = currentLv + "lv";
			labelNextLv.text = (currentLv + lvUpAmt) + "lv";
		}
	}
	
	private void setMovablePostion(Vector2 pos){
		uiMovable.localPosition = pos;
    }

    /// Step2 of purchase upgrade. buy the upgrade and update the info.
    private void buyUpgrade(int lvUpAmount)
    {
        /// update local memeory of money
        OwnedMoney.getInstance().gold -= price;
        
        // Gold and level change in local memory first and the server calls below then save them.
        // The character must be owned: with no entry matching charId, charData stays null and the
        // level update throws.
        CharacterSimpleData charData = null;
        foreach (CharacterSimpleData csd in Singleton<OwnedItem>.Instance.itemsOwned){
            if (csd.id == charId){
                charData = csd;
                break;
            }
        }
        charData.level += lvUpAmount;
        mCurrentLevel = charData.level;
       	// Resets the step so the panel refreshed after a successful purchase previews one level.
       	this.lvUpAmt = 1;
  			
  			/// display loading screen.
		GameObject toastLoadingPrefab = Resources.Load("GUI/Toast Loading") as GameObject;
		// The toast is shared with both update callbacks, which hide it on failure and destroy it
		// once both succeed.
		GameObject toastLoading = (GameObject)Instantiate(toastLoadingPrefab);
		ToastLoading tl = toastLoading.GetComponent<ToastLoading>();
		tl.loadingMsg = LocalizationText.GetText("Loading...");    
		
        /// add money to update money data base.
        OwnedMoney.getInstance().updateToDb(new UpgradeUpdateDbCallBack(this, toastLoading, true));

        /// add characters to local memory and then update. UI being updated in callback.
        Singleton<OwnedItem>.Instance.updateToDb(new UpgradeUpdateDbCallBack(this, toastLoading, false));
    }

	/// <summary>
	/// Runs on every GUI pass: draws the head icon in both modes and the description only in info
	/// mode, using the rects computed in Start.
	/// </summary>
	void OnGUI(){
		if(texIconHead != null){
			GUI.DrawTexture(iconHeadRect, texIconHead);
		}
		else{
			Debug.Log("texIconHead is null");
		}
		
		if(isInfo){
			GUI.Label(descriptionTextRect, charDesc, guiStyleDescriptionText);
		}
		
	}
	
	
    #region BasicButton.OnTouchListener
    /** BasicButton.OnTouchListener implementation. */
    public void onTouchUp(GameObject button, int buttonId)
    {
        switch (buttonId)
        {
            case 1:
                // Each press creates a new BasicDialog that reports back to this object.
                GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
                GameObject dialogObj = (GameObject)Instantiate(dialogPrefab);
                BasicDialog bd = dialogObj.GetComponent<BasicDialog>();

                // A level-up is offered only if the target level does not exceed the player's own
                // level; e.g. a character at level 4 with a step of 3 needs player level 7 or
                // more, otherwise a single-button dialog explains the limit.
                int expectLv = lvUpAmt + mCurrentLevel;
                int myLv = Singleton<BasicInfo>.Instance.level;

                if (expectLv <= myLv)
                {
					bd.dialogId = DIALOG_ID_LV_UP_YES;
					bd.startYesNoDialogWithText(LocalizationText.GetText("lv up dialog1") + price + LocalizationText.GetText("lv up dialog2"), this, coinTex);
                }
                else
                {
                    bd.dialogId = DIALOG_ID_CLOSE_DIALOG;
                    bd.startSingleButtonDialogWithText(LocalizationText.GetText("lv too high1") + myLv + LocalizationText.GetText("lv too high2"), this, null);
                }
                break;
            // The tick (2) and the close button (3) both only notify callBack.
            case 2:
                quitPanel();
                break;
            case 3:
                quitPanel();
                break;
            case 4:
                // The step stays within 1 to 10, e.g. plus at 10 keeps 10 and minus at 1 keeps 1;
                // the panel is then rebuilt so the labels and price follow the new step.
                lvUpAmt++;
                lvUpAmt = Mathf.Min(Mathf.Max(1, lvUpAmt), 10);
                price = CharacterBuy.getInstance().getLvUpPrice(mCharType, mCurrentLevel, lvUpAmt);
                setCharacterLevelUpDialog(mCharType, mCurrentLevel, texIconHead);
                break;
            case 5:
                lvUpAmt--;
                lvUpAmt = Mathf.Min(Mathf.Max(1, lvUpAmt), 10);
                price = CharacterBuy.getInstance().getLvUpPrice(mCharType, mCurrentLevel, lvUpAmt);
                setCharacterLevelUpDialog(mCharType, mCurrentLevel, texIconHead);
                break;
        }

        // Runs after every button, whatever its id.
        Singleton<LoadAudio>.Instance.load();
    }

    public void onTouchDown(GameObject button, int buttonId)
    {
    }
	#endregion
	
	/// <summary>
	/// Does not hide or destroy this dialog itself; closing is left to callBack, and nothing
	/// happens when none is set.
	/// </summary>
	private void quitPanel()
    {
        if (callBack != null)
        {
            callBack.onInfoDialogExit(gameObject);
        }
    }

    #region BasicDialog.OnClickListener
    /** BasicDialog.OnClickListener implementation. */
    public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
    {
        switch (dialogId)
        {
            case DIALOG_ID_LV_UP_YES:
                // Gold is checked against the price at confirm time, and buyUpgrade then charges
                // that same price.
                if (OwnedMoney.getInstance().gold >= price)
                {
                    buyUpgrade(this.lvUpAmt);
                }
                else
                {
                    GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
                    GameObject dialogObj = (GameObject)Instantiate(dialogPrefab);
                    BasicDialog bd = dialogObj.GetComponent<BasicDialog>();
                    bd.dialogId = DIALOG_ID_CLOSE_DIALOG;
                    bd.startSingleButtonDialogWithText(LocalizationText.GetText("not enough gold"), this, null);
                }

                // The confirmation dialog is destroyed in both branches; a not-enough-gold dialog
                // is a new object that closes through DIALOG_ID_CLOSE_DIALOG.
                Destroy(dialog.gameObject);
                break;
            case DIALOG_ID_CLOSE_DIALOG:
                Destroy(dialog.gameObject);
                break;
        }
    }
    
    public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
    {
    }
    #endregion

	/// <summary>
	/// Callback for step 3 of purchase upgrade.
	/// </summary>
	private class UpgradeUpdateDbCallBack : ResultCallBack
	{
		private DialogCharacterInfo caller;
		private GameObject loadingDialog;
		/// <summary>
		/// Tells which update this callback belongs to, so a failure retries only that one.
		/// </summary>
		private bool isUpdateMoneyDb;
		public UpgradeUpdateDbCallBack (DialogCharacterInfo caller, GameObject loadingDialog, bool isUpdateMoneyDb)
		{
			this.caller = caller;
			this.loadingDialog = loadingDialog;
			this.isUpdateMoneyDb = isUpdateMoneyDb;
		}
		#region ResultCallBack impletation
		public void onResult (bool success, System.Exception ex, int appErrorCode)
		{
			// Successes from the money and the owned-item updates add to the caller's shared
			// counter in either order. The second one refreshes the panel at the new level, resets
			// the counter for the next purchase, notifies the delegate with charId and removes the
			// toast.
			if (success) {
				caller.countSuccess++;

				if (caller.countSuccess == serverNumberNeededForUpdate) {
					caller.setCharacterLevelUpDialog(caller.mCharType, caller.mCurrentLevel, caller.texIconHead);
					caller.countSuccess = 0;

					if (caller.upgradeSuccessDelegate != null) {
						caller.upgradeSuccessDelegate(caller.charId);
					}

					Destroy (loadingDialog);
				}
			} 
			else if(appErrorCode == 0){
				GameObject dialogPrefab = Resources.Load ("GUI/BasicDialog") as GameObject;
				GameObject dialogObj = (GameObject)Instantiate (dialogPrefab, Vector3.zero, Quaternion.identity);
				BasicDialog bd = dialogObj.GetComponent<BasicDialog> ();
				
				BasicDialog.OnClickListener bdListener = null;
				if(isUpdateMoneyDb){
					bdListener = new UpdateMoneyErrorDialog(loadingDialog, caller);
				}
				else{
					bdListener = new UpdateOwnedItemErrorDialog(loadingDialog, caller);
				}	
				bd.startSingleButtonDialogWithText (LocalizationText.GetText("no internet"), bdListener, null);
				loadingDialog.SetActive(false);
			}
			else {				
				SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" +
				                            ex.Message 
				                            + " appErrorCode: " + appErrorCode + 
				                            " acctId: "+ Singleton<BasicInfo>.Instance.acctId);
				string msg = ex.Message + " " + appErrorCode;
				GameObject dialogPrefab = Resources.Load ("GUI/BasicDialog") as GameObject;
				GameObject dialogObj = (GameObject)Instantiate (dialogPrefab, Vector3.zero, Quaternion.identity);
				BasicDialog bd = dialogObj.GetComponent<BasicDialog> ();
				
				BasicDialog.OnClickListener bdListener = null;
				if(isUpdateMoneyDb){
					bdListener = new UpdateMoneyErrorDialog(loadingDialog, caller);
				}
				else{
					bdListener = new UpdateOwnedItemErrorDialog(loadingDialog, caller);
				}	
				bd.startSingleButtonDialogWithText (msg, bdListener, null);
				loadingDialog.SetActive(false);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Retry listener for the money update: pressing the dialog's button resends it with a new
	/// callback, shows the toast again and destroys the error dialog.
	/// </summary>
	private class UpdateMoneyErrorDialog: BasicDialog.OnClickListener{
		GameObject loadingDialog;
		DialogCharacterInfo caller;
		public UpdateMoneyErrorDialog(GameObject loadingDialog, DialogCharacterInfo caller){
			this.loadingDialog = loadingDialog;
			this.caller = caller;
		}
		#region BasicDialog.OnClickListener impletation
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog)
		{
			OwnedMoney.getInstance().updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialog, true));
			loadingDialog.SetActive(true);
			Destroy(dialog);
		}
		
		public void onYesNoDialogNoClicked (int dialogId, GameObject dialog)
		{		
		}
		#endregion	
	}
	
	/// <summary>
	/// Same retry as UpdateMoneyErrorDialog, for the owned-item update.
	/// </summary>
	private class UpdateOwnedItemErrorDialog: BasicDialog.OnClickListener{
		GameObject loadingDialog;
		DialogCharacterInfo caller;
		public UpdateOwnedItemErrorDialog(GameObject loadingDialog, DialogCharacterInfo caller){
			this.loadingDialog = loadingDialog;
			this.caller = caller;
		}
		#region BasicDialog.OnClickListener impletation
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog)
		{
			Singleton<OwnedItem>.Instance.updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialog, false));
			loadingDialog.SetActive(true);
			Destroy(dialog);
		}
		
		public void onYesNoDialogNoClicked (int dialogId, GameObject dialog)
		{		
		}
		#endregion	
	}
}
