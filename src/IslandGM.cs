/*
 * Runs the island map screen. Start reads the saved page from the MapGetInitState object, loads
 * that island prefab, points the BasicButtons and TopBarClicks found at that moment to this
 * object, places the side buttons, and fills the top bar and level bar. Taps arrive through
 * onTouchUp and onBarClicked, which open panels or dialogs and set hasDialog. While hasDialog is
 * true both handlers ignore taps, and panels or callbacks clear it again. An energy refill spends
 * gems and fills energy locally before the save, keeping restoredGem and restoredEnergy so a
 * failed save can put them back. The nested classes turn server, Facebook and rating-dialog
 * answers into calls on this object.
 */
using UnityEngine;

public class IslandGM : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener, TopBarClick.TopBarListener, AssignRealManToFightPoint.ResultCallBack
{
	public delegate void ResultCallBackEvent();
	
	/// <summary>
	/// Compared against the buttonId that onTouchUp receives from the tapped BasicButton.
	/// </summary>
	private const int BUTTON_LAST_PAGE = 1;
	private const int BUTTON_NEXT_PAGE = 2;
	private const int BUTTON_DEFENSE = 3;
	private const int BUTTON_FORTRESS = 4;
	private const int BUTTON_MAIL = 5;
	private const int BUTTON_RANK = 6;
	private const int BUTTON_ACHIEVEMENT = 7;
	private const int BUTTON_SETTING = 8;
	private const int BUTTON_FACEBOOK = 9;
	private const int BUTTON_PVP_ATTACK = 10;
	private const int BUTTON_PLAYER_DETAIL_PANEL = 11;
	private const int BUTTON_HATCH_EGG = 12;
	
	/// <summary>
	/// Set as BasicDialog.dialogId so that onDialogButtonClicked and onYesNoDialogNoClicked can
	/// tell which dialog answered.
	/// </summary>
	private const int DIALOG_ID_BUY_ENERGY = 202931;
	private const int DIALOG_ID_INTERNET_ERROR_ON_UPDATE_OWNED_MONEY = 847462;
	private const int DIALOG_ID_CLOSE_ENERGY_FILL_DIALOG = 940489;
	
	private bool mHasDialog;
	/// <summary>
	/// The setter runs on every assignment, even when the value does not change. Setting it true
	/// hides the names on every FightPoint in the scene, and setting it false shows them again.
	/// </summary>
	public bool hasDialog{get{return mHasDialog;} set{
		mHasDialog = value;
		FightPoint[] points = FindObjectsOfType<FightPoint>();
		//try to hide/show boss name
		foreach(FightPoint point in points)
		{
			point.showNameAccordingly(!mHasDialog);
		}
	}}
	public GameObject chooseConstuctionPanel;
	public GameObject chooseDefensePanel;
	public GameObject carContainer1;
	public GameObject carContainer2;
	public GameObject carContainer3;
	public GameObject achievementPanel;
	public GameObject rankingPanel;
	public GameObject settingPanel;
	public GameObject buyGemPanel;
	public GameObject buyGoldPanel;
	public GameObject fightHistoryPanel;
	public GameObject pvpAttackPanel;
	public GameObject playerDetailPanel;
	public GameObject hatchEggPanel;
	public GameObject saleDialog;
	private GameObject energyRefillCountingBox;
	public Texture2D gemIcon;
	
	private MapsDb mapDb;
	private GameObject currentIsland;
	public int currentBgIndex = 0;
	private GameObject loadingDialog;
	private GameObject energyAskDialog;
	private int restoredGem;
	private int restoredEnergy;
	
	/// <summary>
	/// Carries the map page and panel flags into this scene. mapPage is written back on each page
	/// turn.
	/// </summary>
	private MapGetInitState mapGetState;
	
	/// <summary>
	/// The first open only sets this flag. Later opens also ask the page to redraw its
	/// constructions from the db.
	/// </summary>
	private bool chooseConstructionPageAlreadyActived = false;

	void Awake()
	{
		mapDb = MapsDb.getInstance();
		// Start relies on this object being found. If it is missing, GetComponent on a null
		// reference throws.
		mapGetState = GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
	}
	
	// Use this for initialization
	void Start () {
		// The handlers here call Input.ResetInputAxes themselves after acting on a tap.
		BasicButton[] buttons = FindObjectsOfType(typeof(BasicButton)) as BasicButton[];
		foreach(BasicButton b in buttons)
			b.manuallyResetInputAxes = true;
		
		BasicButton levelBar = GameObject.Find("User Level").transform.Find("inner").Find("level-bar").GetComponent<BasicButton>();
		levelBar.listener = this;
		
		// A one-shot hook: it runs once and is cleared, so a later Start does not run it again.
		if(mapGetState.islandSceneStartDelegate != null)
		{
			mapGetState.islandSceneStartDelegate();
			mapGetState.islandSceneStartDelegate = null;
		}
		
		
		// mapPage indexes MapOrder, and the entry at that index is the bg type that switchIsland
		// loads.
		currentBgIndex = mapGetState.mapPage;
		switchIsland(mapDb.MapOrder[currentBgIndex]);
		
		MapDots mapDots = FindObjectOfType(typeof(MapDots)) as MapDots;
		mapDots.setPageNumber(currentBgIndex);
		
		// Rival players may take some won fight points; onResult shows them on the island.
		new AssignRealManToFightPoint(this);
		
		if(mapGetState.showChooseConstructionPanel)
		{
			openChooseContructionPanel(mapGetState.chooseConsPanelShowTickButton, mapGetState.chooseConsPanelShowDefenseButton);
			// Set after the panel opens so that taps on the map are ignored while it is up.
			hasDialog = true;
		}
		
		
		alignButtonsTwoSides();
		setGUIButtonsEvent();
		setTopBarValues();
		setLevelBar();
		
		if(currentBgIndex >= Const.ISLAND_NUM)
		{
			disableIsland();
		}
		
		// The sale or like-us dialog appears only once all three tutorial keys exist and are
		// non-zero. A missing key counts as a tutorial not yet shown.
		bool canPopupSaleDialog = true;
		if(!PlayerPrefs.HasKey("start battle tutorial showed") || 
			PlayerPrefs.GetInt("start battle tutorial showed") == 0)
		{
			canPopupSaleDialog = false;
		}
		if(!PlayerPrefs.HasKey("start pvp tutorial showed") || 
			PlayerPrefs.GetInt("start pvp tutorial showed") == 0)
		{
			canPopupSaleDialog = false;
		}
		if(!PlayerPrefs.HasKey("set def cons tutorial showed") || 
			PlayerPrefs.GetInt("set def cons tutorial showed") == 0)
		{
			canPopupSaleDialog = false;
		}
		if(canPopupSaleDialog)
		{
			SaleHandler saleHandler = new SaleHandler();
			int seconds = saleHandler.getSaleTimeLeft();
			// A value of -1 means no sale is running, and the like-us dialog is tried instead.
			if(seconds != -1)
			{
				Instantiate(saleDialog);
				hasDialog = true;
			}
			else
			{
				showLikeUsDialog();
			}
		}
	}
	
	private void disableIsland()
	{
		FightPoint[] fightPoints = FindObjectsOfType(typeof(FightPoint)) as FightPoint[];
		
		foreach(FightPoint fp in fightPoints)
		{
			fp.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The viewport's bottom-left corner is taken in world space, and its absolute x is used as the
	/// half width of the view around x = 0. For example, with that corner at -8.9 and a defense
	/// button 1.2 wide, the left group goes to -8.9 + 0.6 + 0.3 = -8.0, the right group to 8.0, and
	/// the level bar to -8.9 + 1.2 = -7.7.
	/// </summary>
	private void alignButtonsTwoSides()
	{
		float margin = 0.3f;
		
		Vector3 v = Camera.main.ViewportToWorldPoint(Vector3.zero);
		v.x = Mathf.Abs(v.x);
		v.y = Mathf.Abs(v.y);
		
		Transform left = GameObject.Find("GUI Button Left").transform;
		float halfWidth = left.Find("defense-button").renderer.bounds.size.x * 0.5f;
		Vector3 pos = left.position;
		pos.x = - v.x + halfWidth + margin;
		left.position = pos;
		
		
		Transform levelBar = GameObject.Find("User Level").transform;
		pos = levelBar.position;
		pos.x = - v.x + margin * 4.0f;
		levelBar.position = pos;
		
		
		// These text scripts are enabled only once the level bar is in its final place.
		GUITextWorldToViewportPoint[] lvlScripts = levelBar.GetComponentsInChildren<GUITextWorldToViewportPoint>();
		foreach(GUITextWorldToViewportPoint script in lvlScripts)
			script.enabled = true;
		
		Transform right = GameObject.Find("GUI Button Right").transform;
		halfWidth = right.Find("achievements-button").renderer.bounds.size.x * 0.5f;
		pos = right.position;
		pos.x = v.x - halfWidth - margin;
		right.position = pos;
		
		// Runs after every move above, so each button sees its final position.
		BasicButton[] buts = FindObjectsOfType(typeof(BasicButton)) as BasicButton[];
		foreach(BasicButton b in buts)
			b.resetRect();
	}
	
	private void setGUIButtonsEvent()
	{
		BasicButton[] buttons = FindObjectsOfType(typeof(BasicButton)) as BasicButton[];
		foreach(BasicButton b in buttons)
			b.listener = this;
		
		TopBarClick[] topBar = FindObjectsOfType(typeof(TopBarClick)) as TopBarClick[];
		foreach(TopBarClick t in topBar)
			t.listener = this;
	}
	
	public void setTopBarValues()
	{
		OwnedMoney ownedMoney = OwnedMoney.getInstance();
			
		UITopBarController barController = (GameObject.Find("UI Top").GetComponent(typeof(UITopBarController))) as UITopBarController;
		barController.setGold(ownedMoney.gold);
		barController.setGem(ownedMoney.gem);
		barController.setEnergy(ownedMoney.energy, OwnedMoney.MAX_ENERGY);
	}
	
	private void setLevelBar()
	{
		BasicInfo basicInfo =  Singleton<BasicInfo>.Instance;
		// Needs a "User Level" object carrying a UserLevelBar.
		UserLevelBar userLevelBar = GameObject.Find("User Level").GetComponent(typeof(UserLevelBar)) as UserLevelBar;
		userLevelBar.setUserName(Singleton<BasicInfo>.Instance.userName);
		userLevelBar.setLevel(basicInfo.level);
		UserLevelCalculate cal = new UserLevelCalculate();
		int exp2LevelUp = cal.expToUpALv(basicInfo.level);
		// The cast keeps the division in float. For example, 150 exp with 600 needed to level up
		// gives a bar at 0.25.
		float barPercent = (float)basicInfo.exp / exp2LevelUp;
		userLevelBar.setBarPercent(barPercent);
	}
	
	private void switchIsland(int bgType)
	{
		// Destroy takes effect at the end of the frame, so the old island still exists for the
		// rest of this one.
		if(currentIsland != null)
			Destroy(currentIsland);
		
		// The bg type chooses the Resources path of the island prefab.
		GameObject islandPrefab = Resources.Load(BgType.getIslandResourceFileName(bgType)) as GameObject;
		currentIsland = Instantiate(islandPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		if(currentBgIndex >= Const.ISLAND_NUM)
		{
			disableIsland();
		}
	}
	
	public void openChooseContructionPanel(bool showTickButton, bool showSetDefenseButton)
	{
		chooseConstuctionPanel.SetActive(true);
		carContainer1.SetActive(true);
		ChooseConstructionPage page = chooseConstuctionPanel.GetComponent(typeof(ChooseConstructionPage)) as ChooseConstructionPage;
		page.disableTickAndDefenseButton();
		page.showTickButton(showTickButton);
		page.showSetDefenseButton(showSetDefenseButton);
		// The buttons are reset and reconfigured on every open, before any redraw.
		if(chooseConstructionPageAlreadyActived)
		{
			page.displayConstructionFromDbAccordingToPage();
		}
		else
			chooseConstructionPageAlreadyActived = true;
	}
	
	public void onTouchUp(GameObject button, int buttonId)
	{
		if(hasDialog)
			return;
		
		// Each matched case ends with Input.ResetInputAxes. LoadAudio is loaded after any tap that
		// passes the hasDialog check, even when the id matches no case.
		switch(buttonId)
		{
		
		case BUTTON_LAST_PAGE:
			// Paging stops at both ends. For example, with 4 maps, a next tap at index 3 and a
			// last tap at index 0 change nothing.
			if(currentBgIndex != 0)
			{
				--currentBgIndex;
				switchIsland(mapDb.MapOrder[currentBgIndex]);
				MapDots mapDots = FindObjectOfType(typeof(MapDots)) as MapDots;
				mapDots.setPageNumber(currentBgIndex);
				
				// Saved so that the scene reopens on the same page.
				mapGetState.mapPage = currentBgIndex;
			}
			Input.ResetInputAxes();
		break;
		case BUTTON_NEXT_PAGE:
			if(currentBgIndex != mapDb.MapOrder.Length - 1)
			{
				currentBgIndex++;
				switchIsland(mapDb.MapOrder[currentBgIndex]);
				MapDots mapDots = FindObjectOfType(typeof(MapDots)) as MapDots;
				mapDots.setPageNumber(currentBgIndex);
				
				mapGetState.mapPage = currentBgIndex;
			}
			Input.ResetInputAxes();
		break;
		case BUTTON_DEFENSE:
			hasDialog = true;
			chooseDefensePanel.SetActive(true);
			DefenseConstructionPanel defConsPanel = chooseDefensePanel.GetComponent(typeof(DefenseConstructionPanel)) as DefenseConstructionPanel;
			defConsPanel.setPanelActive(true);
			// Both defense slots, 1 and 2, are refreshed each time the panel opens.
			defConsPanel.refreshDefenseConstruction(1);
			defConsPanel.refreshDefenseConstruction(2);
			Input.ResetInputAxes();
		break;
		case BUTTON_FORTRESS:
			hasDialog = true;
			openChooseContructionPanel(false, false);
			Input.ResetInputAxes();
		break;
		case BUTTON_MAIL:
			// This is the world x of the screen's left edge. The history panel is placed 7 units
			// to the right of it.
			float x = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x;
			GameObject dialog = Instantiate(fightHistoryPanel) as GameObject;
			Vector3 p = dialog.transform.position;
			p.x = x + 1.0f + 6;
			dialog.transform.position = p;
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_RANK:
			GameObject rankDialog = Instantiate(rankingPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_ACHIEVEMENT:
			GameObject achievementDialog = Instantiate(achievementPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_SETTING:
			GameObject settingDialog = Instantiate(settingPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_FACEBOOK:
			// Set before connecting, so the map stays blocked until FacebookConnectCallBack clears
			// the flag.
			hasDialog = true;
			// Connects the account to Facebook; the answer unblocks the map.
			new FacebookConnectAcct().connectAcct(new FacebookConnectCallBack(this), null);
			Input.ResetInputAxes();
		break;
		case BUTTON_PVP_ATTACK:
			pvpAttackPanel.SetActive(true);
			PvpPanel pvpAttack = pvpAttackPanel.GetComponent(typeof(PvpPanel)) as PvpPanel;
			// A previously found opponent is shown again instead of starting a new search, out of
			// the fight-point mode a rival's point may have left.
			if(pvpAttack.savedCharData != null)
			{
				pvpAttack.resetData();
				pvpAttack.useDummyFightPointState = true;
				pvpAttack.showSavedPlayer();
				pvpAttack.notGetListYet = true;
			}
			else
			{
				pvpAttack.searchPlayerFromPVPAttack();
			}
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_PLAYER_DETAIL_PANEL:
			playerDetailPanel.SetActive(true);
			PlayerDetailPanel playerDetail = playerDetailPanel.GetComponent(typeof(PlayerDetailPanel)) as PlayerDetailPanel;
			// The panel appears from the x of the level bar's "playerDetailLeftX" child.
			playerDetail.panelShowUpPosX = GameObject.Find("User Level").transform.Find("playerDetailLeftX").position.x;
			playerDetail.showWithAnim(true);
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		case BUTTON_HATCH_EGG:
			GameObject hatchEgg = Instantiate(hatchEggPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
		break;
		
		
		}
	
		Singleton<LoadAudio>.Instance.load();
	}
	
	public void onTouchDown(GameObject button, int buttonId)
	{
		
	}
	
	public void onBarClicked(int barType)
	{
		if(hasDialog)
			return;
		
		// LoadAudio is loaded for every bar type except 3.
		if(barType != 3)
		{
			Singleton<LoadAudio>.Instance.load();
		}
		switch(barType)
		{
		case TopBarClick.BAR_GEM:
			GameObject gemDialog = Instantiate(buyGemPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
			Soomla.Store.Example1.ShopGemPanel shopGem = gemDialog.GetComponent<Soomla.Store.Example1.ShopGemPanel>();
			// Each shop panel gets setDialogToFalse, which clears hasDialog when that panel calls
			// it.
			shopGem.setDialogFalseDelegate = this.setDialogToFalse;
			break;
		case TopBarClick.BAR_GOLD:
			GameObject goldDialog = Instantiate(buyGoldPanel) as GameObject;
			hasDialog = true;
			Input.ResetInputAxes();
			ShopGoldPanel shop = goldDialog.GetComponent<ShopGoldPanel>();
			shop.setDialogFalseDelegate = this.setDialogToFalse;
			break;
		case TopBarClick.BAR_ENERGY:
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			// Must match the cost that onDialogButtonClicked checks and charges.
			int energyFillCost = 3;
			// When energy is already full, no dialog or counting box appears.
			if(ownedMoney.energy >= OwnedMoney.MAX_ENERGY)
			{
				break;
			}
			// Only one ask dialog and one counting box are kept at a time.
			if(energyAskDialog != null)
					Destroy(energyAskDialog);
			if(energyRefillCountingBox != null)
					Destroy(energyRefillCountingBox);
			GameObject askDialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
			energyAskDialog = Instantiate(askDialogPrefab) as GameObject;
			BasicDialog askDialogScript = energyAskDialog.GetComponent<BasicDialog>();
			askDialogScript.dialogId = DIALOG_ID_BUY_ENERGY;
			string askSTR = null;
			// For Japanese the amount and the gem word come first.
			if(LocalizationText.GetLanguage() == "JP")
				askSTR = energyFillCost + LocalizationText.GetText("Gems") + LocalizationText.GetText("do u want to refill energy for ") + "?";
			else
				askSTR = LocalizationText.GetText("do u want to refill energy for ") + energyFillCost + " " 
					+ LocalizationText.GetText("Gems") + "?";
			askDialogScript.startYesNoDialogWithText(askSTR, this, gemIcon);
			
			
			GameObject countingBoxPrefab = Resources.Load("GUI/EnergyRefillCountingBox") as GameObject;
			energyRefillCountingBox = Instantiate(countingBoxPrefab) as GameObject;
			Transform energyBar = GameObject.Find("UI Top").transform.Find("energy_bar").Find("bar");
			Vector3 countingBarPos = energyRefillCountingBox.transform.position;
			countingBarPos.x = energyBar.position.x;
			// Places the box just under the energy bar so that their edges meet. For example, a
			// bar at y 4.5 with half height 0.2 and a box background with half height 0.3 gives y
			// = 4.5 - 0.2 - 0.3 = 4.0.
			countingBarPos.y = energyBar.position.y - energyBar.GetComponent<SpriteRenderer>().bounds.extents.y - energyRefillCountingBox.transform.Find("bg").GetComponent<SpriteRenderer>().bounds.extents.y;
			energyRefillCountingBox.transform.position = countingBarPos;
			Input.ResetInputAxes();
			break;
		case 3://exceed gold cap
			break;
		}
	}
	
	/// <summary>
	/// The new rivals' states are already in GeneralInfo; the shown island draws them again.
	/// </summary>
	public void onResult(bool success, System.Exception ex, int appErrorCode, System.Collections.Generic.List<FightPointState> fightPointStates)
	{
		// The island redraws only when the call succeeds with at least one state. Otherwise it
		// keeps its current look.
		if(success && fightPointStates != null && fightPointStates.Count > 0)
			currentIsland.GetComponent<IslandState>().refreshFightPointStates();
	}
	
	private void setDialogToFalse()
	{
		hasDialog = false;
	}
	
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
	{
		switch(dialogId)
		{
		case DIALOG_ID_BUY_ENERGY:
			Destroy(dialog);
			//check if user has enougn gem
			int cost = 3;
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			// With too few gems, nothing is charged and only a message dialog with the close id
			// appears.
			if(ownedMoney.gem < cost)
			{
				//do not have enough gem dialog
				GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				GameObject basicDialogObject = Instantiate(dialogPrefab) as GameObject;
				BasicDialog dialogScript = basicDialogObject.GetComponent<BasicDialog>();
				dialogScript.dialogId = DIALOG_ID_CLOSE_ENERGY_FILL_DIALOG;
				dialogScript.startSingleButtonDialogWithText(LocalizationText.GetText("not enough gem"), this, null);
			}
			else
			{
				// A snapshot taken before the change. For example, with 10 gems and 2 energy the
				// local values become 7 and MAX_ENERGY, and a failed save puts back 10 and 2.
				restoredGem = ownedMoney.gem;
				restoredEnergy = ownedMoney.energy;
				ownedMoney.gem -= cost;
				ownedMoney.energy = OwnedMoney.MAX_ENERGY;
				
				// The loading toast and hasDialog block input until onResult runs, so they come
				// before the save, whose answer may come at once.
				makeLoadingDialog();
				
				//dim around
				hasDialog = true;
			
				// On success setTopBarValues redraws the bar from the new values. On failure
				// refillEnergyFailCallBack restores the snapshot before any error dialog appears.
				ownedMoney.updateToDb(
					new UpdateOwnedMoneyCallBack(this.setTopBarValues, this.refillEnergyFailCallBack, this));
			}
			// The counting box is removed on both the short-of-gems path and the paying path.
			Destroy(energyRefillCountingBox);
			break;
		case DIALOG_ID_INTERNET_ERROR_ON_UPDATE_OWNED_MONEY:
			// The refill failed for no connection: it is tried again.
			onDialogButtonClicked(buttonNumber, DIALOG_ID_BUY_ENERGY, dialog);
			break;
		case DIALOG_ID_CLOSE_ENERGY_FILL_DIALOG:
			Destroy(dialog);
			break;
		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
	{
		switch(dialogId)
		{
		case DIALOG_ID_BUY_ENERGY:
			// Only the counting box is removed here.
			Destroy(energyRefillCountingBox);
			break;
		}
	}
	
	/// <summary>
	/// Answers the owned-money save. The success or fail delegate runs first. On failure, app error
	/// code 0 gives a "no internet" dialog whose button retries the buy, and any other code is
	/// logged and shown in a dialog with the close id. Both outcomes end by removing the loading
	/// toast and clearing hasDialog.
	/// </summary>
	private class UpdateOwnedMoneyCallBack : ResultCallBack
	{
		IslandGM.ResultCallBackEvent resultCallBackSuccessEvent;
		IslandGM.ResultCallBackEvent resultCallBackFailEvent;
		IslandGM caller;
		
		public UpdateOwnedMoneyCallBack(IslandGM.ResultCallBackEvent resultCallBackSuccessEvent, 
			IslandGM.ResultCallBackEvent resultCallBackFailEvent, IslandGM caller)
		{
			this.resultCallBackSuccessEvent = resultCallBackSuccessEvent;
			this.resultCallBackFailEvent = resultCallBackFailEvent;
			this.caller = caller;
		}
		
		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(success)
			{
				if(resultCallBackSuccessEvent != null)
				{
					resultCallBackSuccessEvent();
				}
			}
			else
			{	
				if(resultCallBackFailEvent != null)
					resultCallBackFailEvent();
				
				if(appErrorCode == 0)
				{
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					GameObject basicDialogObject = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog dialogScript = basicDialogObject.GetComponent<BasicDialog>();
					dialogScript.dialogId = DIALOG_ID_INTERNET_ERROR_ON_UPDATE_OWNED_MONEY;
					dialogScript.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), caller, null);
				}
				else
				{
					//send log
					SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:"
						+ ex.Message + " appErrorCode: " + appErrorCode
						+ " acctId: " + Singleton<BasicInfo>.Instance.acctId);
					
					// Shows the exception message followed by the app error code.
					string msg = ex.Message + " " + appErrorCode;
					
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					GameObject basicDialogObject = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog dialogScript = basicDialogObject.GetComponent<BasicDialog>();
					dialogScript.dialogId = DIALOG_ID_CLOSE_ENERGY_FILL_DIALOG;
					dialogScript.startSingleButtonDialogWithText(msg, caller, null);
				}
			}
			//unblock
			caller.destroyLoadingDialog();
			caller.hasDialog = false;
		}
	}
	
	private void refillEnergyFailCallBack()
	{
		//return gem and add energy back
		OwnedMoney ownedMoney = OwnedMoney.getInstance();
		ownedMoney.gem = restoredGem;
		ownedMoney.energy = restoredEnergy;
	}
	
	private void makeLoadingDialog()
	{
		// Any earlier toast is removed first, so at most one loading toast is tracked.
		destroyLoadingDialog();
		GameObject loadingDialogPrefab = Resources.Load("GUI/Toast Loading") as GameObject;
		loadingDialog = Instantiate(loadingDialogPrefab) as GameObject;
		ToastLoading toastLoading = loadingDialog.GetComponent<ToastLoading>();
		toastLoading.loadingMsg = LocalizationText.GetText("updating server...");
	}
	
	private void destroyLoadingDialog()
	{
		if(loadingDialog != null)
		{
			Destroy(loadingDialog);
			loadingDialog = null;
		}
	}
	
	private void showLikeUsDialog()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a player who was never asked
		// qualifies once level 10 and bg type 2 are reached.
		if(Singleton<BasicInfo>.Instance.level >= 10 && Singleton<GeneralInfo>.Instance.lastUnlockedBgType >= 2
			&& PlayerPrefs.GetInt("liked us") == 0)
		{
			string msg = LocalizationText.GetText("like us dialog text");
			string[] buttons = new string[3];
			buttons[0] = LocalizationText.GetText("like us dialog btn1");
			buttons[1] = LocalizationText.GetText("like us dialog btn2");
			buttons[2] = LocalizationText.GetText("like us dialog btn3");
			
			GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
			GameObject basicDialogObject = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			BasicDialog dialogScript = basicDialogObject.GetComponent<BasicDialog>();
			dialogScript.startMultiRowDialog(msg, buttons, new LikeUsDialogCallBack(this), null);
		}
	}
	
	/// <summary>
	/// The Facebook button's answer: a failed login is shown in a dialog. Either way the map takes
	/// taps again.
	/// </summary>
	private class FacebookConnectCallBack : FacebookConnectAcct.FacebookConnectAcctCallBack
	{
		IslandGM caller;
		public FacebookConnectCallBack(IslandGM caller)
		{
			this.caller = caller;
		}
		public void onFbLoginSuccess()
		{
			caller.hasDialog = false;
		}
		public void onFaceBookLoginFail(string error)
		{
			GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
			GameObject basicDialogObject = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			basicDialogObject.GetComponent<BasicDialog>().startSingleButtonDialogWithText(error, caller, null);
			caller.hasDialog = false;
		}
	}
	
	private class LikeUsDialogCallBack : BasicDialog.OnClickListener
	{
		IslandGM caller;
		public LikeUsDialogCallBack(IslandGM caller)
		{
			this.caller = caller;
		}
		public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
		{
			// Button 0 opens the store and stops future prompts. Button 1 keeps the key at 0, so
			// the prompt may appear on a later visit. Button 2 stops prompts without opening the
			// store. The dialog is destroyed for any button.
			if(buttonNumber == 0)//yes
			{
				PlayerPrefs.SetInt("liked us", 1);//disable showing this dialog
				OpenAppStore openAppStore = new OpenAppStore();
				string url = openAppStore.getAppStoreUrl();
				Application.OpenURL (url);
			}
			else if (buttonNumber == 1)//never mind
			{
				PlayerPrefs.SetInt("liked us", 0);
			}
			else if (buttonNumber == 2)//do not want to evaluate us
			{
				PlayerPrefs.SetInt("liked us", 1);
			}
			Destroy(dialog);
		}

		public void onYesNoDialogNoClicked(int dialogId, GameObject dialog) {}
	}
}
