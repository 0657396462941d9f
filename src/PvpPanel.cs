/*
 * Finds a PvP opponent near the player's ranking score, shows their details and defence
 * constructions, and passes them to the battle scene. searchPlayer queries storage for scores
 * within rankingScore × (1 ± rangeOffset). OnSuccess keeps the returned list, picks an unshown
 * random entry, fills the labels and requests that opponent's owned items; their callback fills
 * cSimpleData2a/cSimpleData2b and draws page one. Search Next spends gold and picks another entry,
 * and Attack builds the battle data and opens the construction chooser. From a fight point, each
 * picked opponent is also written into fightPointState and saved. Storage callbacks do nothing
 * while the static isActive is false.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections.Generic;


public class PvpPanel : MonoBehaviour, App42CallBack,BasicButton.OnTouchListener,BasicDialog.OnClickListener
{
	/// <summary>
	/// onDialogButtonClicked destroys any dialog tagged with this id, whichever of its buttons is
	/// pressed.
	/// </summary>
	private const int DIALOG_ID_CLOSEDIALOG = -191817;

	/// <summary>
	/// These are the button ids compared in onTouchUp; each BasicButton in basicButtons reports one
	/// of them.
	/// </summary>
	private const int BUTTON_ID_BUTTON_X = -88100;
	private const int BUTTON_ID_FIND_ANOTHER = 881;
	private const int BUTTON_ID_ATTACK = 882;
	private const int BUTTON_ID_LAST_CONS = 771;
	private const int BUTTON_ID_NEXT_CONS = 772;
	
	/// <summary>
	/// The flag is static, so every PvpPanel shares it. OnEnable sets it and OnDisable/OnDestroy
	/// clear it, and each storage callback returns at once while it is false, so a late reply does
	/// not change a hidden panel.
	/// </summary>
	private static bool isActive;

	/// <summary>
	/// Holds the last opponent picked from the search list outside fight-point mode.
	/// showSavedPlayer redisplays it and needs it to be non-null.
	/// </summary>
	public SavedCharData savedCharData;
	/// <summary>
	/// While this is true, Search Next drops savedCharData and runs a full new search instead of
	/// picking from enemyJsonList. OnSuccess sets it back to false.
	/// </summary>
	public bool notGetListYet;
	public class SavedCharData
	{
		public string docId;
		public JSONObject jObj;
		public SavedCharData(string docId, JSONObject jObj)
		{
			this.docId = docId;
			this.jObj = jObj;
		}
	}

	public BasicButton[] basicButtons;
	public GameObject loadingIndicatorOfGettingCons;
	public GameObject btnArrowLeft;
	public GameObject btnArrowRight;
	public TroopDetailPanel troopDetailPanel;
	public GameObject btnFindNext;

	public GameObject pageSearching;
	public GameObject pageDetailPage;
	public GameObject panel1;
	public GameObject carContainer1;
	public ConstructionBuilder cBuilder1;
	public GameObject loadingSpinner;

	public GUIText searchPlayerText;
	public GUIText labelConsPage;
	public GUIText labelLevel;
	public GUIText labelRewards;
	public GUIText labelSearchNext;
	public GUIText labelAttack;

	public GUIText nameText;
	public GUIText rankText;
	public GUIText levelText;
	public GUIText searchNextMoneyText;
	public GUIText rewardText;

	public bool isRevenge = false; //is revenging someone
	public int revengeBgType; //bgType in revenge

	//sorting layer
	private int bgSortingLayer = 10;
	private IslandGM islandGM;
	
	/// <summary>
	/// The search range is rankingScore × (1 ± rangeOffset). With score 1000 and offset 0.2 the
	/// query covers 800 to 1200, and each not-found reply adds 0.2 until the offset is no longer
	/// below 1.
	/// </summary>
	private float RANGE_OFFSET_INITIAL = 0.2f;
	private float RANGE_OFFSET_INCREMENT = 0.2f;

	/// <summary>
	/// The offset stays 0 until resetRangeOffset runs, which would narrow the query to a single
	/// score, so resetRangeOffset must come before the first searchPlayer.
	/// </summary>
	private float rangeOffset;
	/// <summary>
	/// refreshUserDetailGUI sets these three fields for the shown opponent. enemyAcctId drives
	/// getPlayerDefenseConstruction, and startBattle reads goldReward and the doc id.
	/// </summary>
	private string enemyAcctId; //鬼怪的acctId
	private int goldReward;//鬼怪死後獎勵的金錢
	private string enemyBasicInfoDocId;
	//偷襲的時候，此組構成的Constructions
	private CharacterSimpleData[] cSimpleData2a;
	/// <summary>
	/// These hold the items of the opponent's first and second defence constructions, filled by
	/// GetPlayerOwnedItems. cSimpleData2b is null when there is no second construction.
	/// </summary>
	private CharacterSimpleData[] cSimpleData2b;

	//pvp 查看對手的構裝界面的當前第幾組構裝,此enum要和pvpPanel的偷襲按鈕傳遞的值對應
	private int consPage;
	// The list of enemies from database
	private IList<com.shephertz.app42.paas.sdk.csharp.storage.Storage.JSONDocument> enemyJsonList;
	// random 出來的pickedIndex 集合
	private List<int> randomlyPickedIndex;

	//標記是從FightPoint來的，如果是 則 搜尋玩家的地方便會有不一樣的地方
	public bool isPopFromFightPoint = false;
	//隨機選取 fightPointState 數字
	public bool useDummyFightPointState = true;
	//當從fightPoint 呼叫此panel， 此欄位則為getInstance().fightPointState
	public FightPointState fightPointState;
	//當從fightPoint 呼叫此panel時，此欄位同於FightPoint.cs
	public FightPoint fightPoint;

	ClickDialogOutside clickDialogOutside;

	// Use this for initialization
	void Awake () 
	{
		
		islandGM = GameObject.FindObjectOfType<IslandGM> ();
		
		searchPlayerText.text = LocalizationText.GetText ("Searching Player...");
		labelLevel.text = LocalizationText.GetText ("Level") + ":";
		labelRewards.text = LocalizationText.GetText ("Rewards") + ":";
		labelSearchNext.text = LocalizationText.GetText ("Search Next");
		labelAttack.text = LocalizationText.GetText ("Attack!");
		
		cBuilder1.startWithCarContainer (carContainer1);
		randomlyPickedIndex = new List<int> ();

		// Clicking outside the dialog area calls quit, which closes the panel the same way the X
		// button does.
		clickDialogOutside = GetComponent<ClickDialogOutside> ();
		clickDialogOutside.clickDialogOutsideDelegate = this.quit;
		clickDialogOutside.resetRect ();
	}

	void Start()
	{
		// Every button reports its touches to this panel's onTouchUp and onTouchDown.
		foreach (BasicButton button in basicButtons) {
			button.listener = this;
		}
	}

	void OnEnable()
	{
		isActive = true;
	}
	
	void OnDestroy()
	{
		isActive  = false;
	}
	
	void OnDisable()
	{
		isActive = false;
	}

	public void showSavedPlayer()
	{
		// Shows the saved opponent again and refetches their constructions, because a later pick
		// may have replaced cSimpleData2a/2b.
		btnFindNext.SetActive(true);
		this.refreshUserDetailGUI(savedCharData.docId,savedCharData.jObj);
		this.getPlayerDefenseConstruction();
	}
	
	public void resetRangeOffset()
	{
		rangeOffset = RANGE_OFFSET_INITIAL;
	}
	
	public void resetSearchPlayerPage()
	{
		searchPlayerText.text = LocalizationText.GetText ("Searching Player...");
		// Brings back the spinner that the not-found and owned-items error paths turn off.
		loadingSpinner.SetActive (true);
		
	}
	
	public void resetData()
	{
		// isRevenge and useDummyFightPointState are left alone here; searchPlayerFromPVPAttack
		// sets them separately.
		isPopFromFightPoint = false;
		fightPointState = null;
		consPage = 0;
	}

	/*
	 * pvpPanel啟動的時候先search player, 獲得該 player的 basicInfo, construction
	 * 於SearchPvpPlayerCallBack 的 onResult() 召喚
	 */
	public void searchPlayer () {
		// The searching page shows while the query runs; GetPlayerOwnedItems switches back to the
		// detail page.
		this.showPlayerDetailPage(false);

		GetStorageData gsdH = new GetStorageData ();
		gsdH.setKeys ();
		// The bounds are truncated to int, so score 1234 with offset 0.2 gives 987 to 1480.
		// Replies arrive at this panel's OnSuccess or OnException.
		gsdH.searchPVPAcctIdRandomly ((int)(Singleton<BasicInfo>.Instance.rankingScore * (1 - this.rangeOffset)),
		                              (int)(Singleton<BasicInfo>.Instance.rankingScore * (1 + this.rangeOffset)),
		                              this);

	}

	//針對 不是搜尋時，而是得到單一個 acctId時的Search. (目前作為從FightPoint惡魔鬼怪介面點進來時，得到該鬼怪的acctId的Search) 以及 儲存上一個玩家資訊
	public void searchSinglePlayer(string acctId)
	{
		searchPlayerText.text=LocalizationText.GetText ("Retrieving Player...");
		this.showPlayerDetailPage(false);
		
		GetStorageData gsdH = new GetStorageData ();
		gsdH.setKeys ();
		// Passes this panel as the callback for the reply.
		gsdH.GetLoginBasicData (acctId, this);
	}
	
	/*
	 *獲得該player 的 cosntruction．該method於SearchPvpPlayerCallBack 的 onResult()召喚
	 **/  
	private void getPlayerDefenseConstruction () {
		GetStorageData gsdH = new GetStorageData ();
		gsdH.setKeys ();
		// enemyAcctId must already be set by refreshUserDetailGUI. Creating GetPlayerOwnedItems
		// turns the loading indicator on, and its callback turns it off.
		gsdH.getPlayerOwnedItems (new GetPlayerOwnedItems(this),this.enemyAcctId);
	}
	
	/*
	 * 顯示 偷襲面板或者搜尋面板
	 */
	private void showPlayerDetailPage (bool show) {
		
		// The car container is a separate object, so it is hidden and shown together with the
		// detail page.
		this.pageDetailPage.SetActive (show);
		this.carContainer1.SetActive (show);
		this.pageSearching.SetActive (!show);

	}

	// 根據玩家RankingScore　來獲得偷襲的金錢報酬 
	private int rewardOfPlayer (float rankScore) {
		// Also stores the value in goldReward, which startBattle later puts into the RealMan
		// record.
		goldReward = (int)Algorithm.pvpGoldRewards(rankScore);
		return goldReward;
		
	}
	
	//得到搜尋下一個玩家的花費
	private int costOfFindingNext () {
		return Algorithm.pvpPanelSearchNextMoney ();
		
	}
	
	
	private void quit()
	{
		// Clears IslandGM's dialog flag. Disabling this object runs OnDisable, which makes pending
		// storage callbacks ignore their replies.
		islandGM.hasDialog = false;
		
		gameObject.SetActive (false);
		carContainer1.SetActive (false);
	}

	
	//  Start A battle , Load Scene 
	private void startBattle() {

		CharacterData[] cData2a = null;
		CharacterData[] cData2b = null;
		CharacterDataDb cDb = CharacterDataDb.getInstance();
		
		// Generate CharacterData from CharacterDAO and CharacterSimpleData
		cData2a = new CharacterData [cSimpleData2a.Length];
		for (int i=0; i<cSimpleData2a.Length; i++) {
			// Each character is built at the opponent's level parsed from levelText, so levelText
			// must hold the integer written by refreshUserDetailGUI.
			cData2a [i] = cDb.getCharacterData(cSimpleData2a [i],true,int.Parse (levelText.text));
		}
		
		if(cSimpleData2b != null) {
			cData2b = new CharacterData [cSimpleData2b.Length];
			for (int i=0; i<cSimpleData2b.Length; i++) {
				cData2b [i] = cDb.getCharacterData(cSimpleData2b [i],true,int.Parse (levelText.text));
			}
		}
		
		
		// The battle data travels on a scene object found by name, and that object must exist when
		// Attack is pressed.
		GameObject gObj = GameObject.Find ("_Pass Data To Battle Scene");
		BattleSceneGetData dataGetter = gObj.GetComponent<BattleSceneGetData>();
		dataGetter.cData2a=cData2a;
		dataGetter.cData2b=cData2b;
		
		
		int bgType = 0;
		if (this.isRevenge) {
			bgType = this.revengeBgType; //此類attackRecord不會被儲存進，所以bgType沒差
		} else {
			// Random.Range with int bounds excludes the maximum, so this picks a value from 1 to
			// lastUnlockedBgType − 1.
			bgType = UnityEngine.Random.Range(1, Singleton<GeneralInfo>.Instance.lastUnlockedBgType);
		}
		
		if (this.useDummyFightPointState) { //從pvp panel 來的
			// With bgType 3 the combo is 3099.
			int combo = bgType * 1000 + 99;
			dataGetter.isPvPFromFightPoint = false;
			dataGetter.fightPointState = new FightPointState (combo, 0, false,
			                                                  new FightPointState.RealMan (string.Empty,
			                                                                               nameText.text,
			                                                                               int.Parse (levelText.text),
			                                                                               "/",
			                                                                               goldReward,
			                                                                               int.Parse (rankText.text)));
		} else { //從 fightPoint 來的 ==> 需要更新一些欄位(儲存於GeneralInfo 的 combo , suppressedLevel 還有 status ) 
			//只需要更新真人的資料
			FightPointState.RealMan realManData = dataGetter.fightPointState.realManData;
			// This branch needs a FightPointState already on dataGetter and overwrites only its
			// real-player fields.
			realManData.level = int.Parse (levelText.text);
			realManData.fbId = "/";
			realManData.goldReward = goldReward; 
			realManData.rankScore = int.Parse (rankText.text);
		}
		
		
		// One or two constructions are passed, depending on whether cSimpleData2b exists.
		Construction construction1 = new Construction("-",cSimpleData2a);
		
		if (cSimpleData2b == null)
			dataGetter.constructions2 = new Construction[]{construction1};
		else
			dataGetter.constructions2 = new Construction[]{construction1,new Construction("-",cSimpleData2b)};
		
		
		
		// The record names both players and the background, and isRevenged copies the revenge
		// flag.
		dataGetter.attackRecord = new AttackRecord(Singleton<BasicInfo>.Instance.acctId,this.enemyAcctId,Singleton<BasicInfo>.Instance.userName,nameText.text,bgType);

		dataGetter.attackRecord.isRevenged = this.isRevenge;

		//檢查後，starBattle
		IslandGM islandGM = GameObject.FindObjectOfType<IslandGM> ();
		// Opens the construction chooser rather than loading the battle directly.
		islandGM.openChooseContructionPanel (true,false);
		
		
		//標記 對方，有人來打過你
		GetStorageData gsdH = new GetStorageData ();
		gsdH.setKeys ();
		// Flags the opponent's basic-info document, using the doc id stored by
		// refreshUserDetailGUI.
		gsdH.addOtherPlayerPvpFlag (this.enemyBasicInfoDocId);
		
		
	}
	
	public void refreshConstructions () {
		
		
		// The arrows keep consPage within 0..1. Page 0 shows the right arrow only when a second
		// construction exists, and page 1 shows only the left arrow.
		if(consPage == 0) {
			if(cSimpleData2b == null)
				btnArrowRight.SetActive(false);
			else
				btnArrowRight.SetActive(true);
			btnArrowLeft.SetActive(false);
		} else if(consPage == 1) {
			btnArrowLeft.SetActive(true);
			btnArrowRight.SetActive(false);
		}
		
		// Rebinds and clears the builder so the previous page's car and characters are removed
		// before drawing.
		cBuilder1.startWithCarContainer(carContainer1);
		cBuilder1.cleanAll();
		
		
		CharacterSimpleData[] cSimpleData = consPage == 0 ? cSimpleData2a : cSimpleData2b;
		
		StartCoroutine (loadCharactersToPanel (cSimpleData, cBuilder1));
		
		//顯示血條
		troopDetailPanel.setData (cSimpleData);
		//顯示 1代 or 2代
		string consPageText = (consPage+1).ToString () + "/" + (cSimpleData2b == null ? 1 : 2).ToString ();
		// The label reads page/total, for example 2/2 on the second of two constructions.
		labelConsPage.text = consPageText;
	}
	
	/// <summary>
	/// The whole loop runs inside the StartCoroutine call, before the single yield, so all pieces
	/// are created in that frame. Cars replace the builder's car and sit two orders above
	/// bgSortingLayer; characters are added at their saved position and rotation, three orders
	/// above.
	/// </summary>
	IEnumerator loadCharactersToPanel(CharacterSimpleData[] cSimpleData, ConstructionBuilder theBuilder) {
		
		for (int i=0; i<cSimpleData.Length; i++) {
			
			CharacterSimpleData simpleData = cSimpleData[i];
			
			GameObject createdGameObj;
			if(simpleData.isCar) {
				createdGameObj = theBuilder.replaceCar(simpleData.id);
				setChildRendererLayer (createdGameObj, "GUI", bgSortingLayer+2, true);
				
			} else {
				createdGameObj = theBuilder.addCharacterFaceInLocalPosition(simpleData.id,simpleData.position,simpleData.rotationZ);
				setChildRendererLayer (createdGameObj, "GUI", bgSortingLayer+3, false);
				
			}
			
		} //for loop
		
		yield return null;
	}
	
	/// <summary>
	/// With bgSortingLayer 10, a car body gets order 12 and its renderers named wheel1 and wheel2
	/// get 13, level with characters at 13. All renderers go on the named sorting layer.
	/// </summary>
	private void setChildRendererLayer (GameObject gameObj, string LayerName, int layerNumber, bool isCar) {
		
		if (!isCar) {
			SpriteRenderer[] renderers = gameObj.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer renderer in renderers)  {
				renderer.sortingLayerName = 	LayerName;
				renderer.sortingOrder = layerNumber;
			}
		} else {
			SpriteRenderer[] renderers = gameObj.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer renderer in renderers)  {
				renderer.sortingLayerName = 	LayerName;
				if(isCar) {
					if(renderer.name == "wheel1" || renderer.name == "wheel2") {
						renderer.sortingOrder = layerNumber + 1;
						continue;
					}
				}
				renderer.sortingOrder = layerNumber;
				
			}
		}
		
		
	}

	public void searchPlayerFromPVPAttack()
	{
		// Resets the range, the spinner and the fight-point state before searching. startBattle
		// later reads isRevenge and useDummyFightPointState.
		this.resetRangeOffset ();
		this.resetSearchPlayerPage ();
		this.resetData ();
		this.searchPlayer ();

		isRevenge = false;
		useDummyFightPointState = true;
	}
	
	public void onTouchUp (GameObject button, int buttonId) {
		Singleton<LoadAudio>.Instance.load ();
		switch (buttonId) {
		case BUTTON_ID_LAST_CONS: 
			// Relies on refreshConstructions showing only the arrows that keep consPage at 0 or 1.
			consPage--;
			this.refreshConstructions();
			
			break;
		case BUTTON_ID_NEXT_CONS:
			consPage++;
			this.refreshConstructions();

			break;
		//搜尋下一個玩家
		case BUTTON_ID_FIND_ANOTHER: 
			
			
			// The cost comes from Algorithm.pvpPanelSearchNextMoney. With too little gold, only a
			// closable dialog appears and nothing is spent.
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			
			//金錢不足以搜尋
			if(this.costOfFindingNext() > ownedMoney.gold) {
				string str = LocalizationText.GetText ("not enough gold");
				
				GameObject prefab = Resources.Load ("GUI/BasicDialog") as GameObject;
				GameObject gameObj = Instantiate (prefab,Vector3.zero,Quaternion.identity) as GameObject;
				BasicDialog bDialog = gameObj.GetComponent<BasicDialog> ();
				bDialog.dialogId = PvpPanel.DIALOG_ID_CLOSEDIALOG;
				bDialog.startSingleButtonDialogWithText(str,this,null);
				

			} else { //可以搜尋玩家
				//更新金幣並且搜尋玩家
				ownedMoney.gold -= this.costOfFindingNext();
				// Gold is taken locally and the top bar refreshed before the server update, whose
				// callback resends it on error code 0.
				islandGM.setTopBarValues ();

				ownedMoney.updateToDb(new UpdateMoneyAndSearchPlayerServerCallBack(this));
				
				//若要找下一個玩家時。 本來 search的 player 還是沒更新，則重新search所有人以得到新的下一個人
				//本來 search的 player 還是沒更新，則重新search所有人以得到新的下一個人 (只有第一次搜尋人的時候，btnFindNext還是disable狀態)
				
				if(notGetListYet) {
					// The gold is already spent when this path restarts the search from scratch.
					this.savedCharData = null;
					searchPlayerFromPVPAttack();
					return;
				}
				
				if(!isPopFromFightPoint ) {
					
					// Picks an index not yet shown from the current list; refreshUserDetailGUI
					// also saves it to savedCharData.
					int pickedIndex = this.getUnusedRandomNumberOfJsonList();
					
					this.refreshUserDetailGUI(pickedIndex);
					this.getPlayerDefenseConstruction();
					
				} else { //if isPopFromFightPoint
					// With one or no entries, a new pick would repeat the same opponent, so a
					// fresh search runs instead.
					if(this.enemyJsonList.Count <= 1 ) { //只有一個人的情況下 = random的都是同樣的人，所以不再搜尋了
						this.resetSearchPlayerPage();
						this.searchPlayer();
						//這裡不會做 2次 RandomInt的事情，因為那是屬於 SearchPvpPlayerCallBack裡面
					} else  {
						int pickedIndex = this.getUnusedRandomNumberOfJsonList();
						//顯示新的下一個鬼怪
						this.refreshUserDetailGUI(pickedIndex);
						this.getPlayerDefenseConstruction();
						
						
						// Copies the new opponent's id and name into the fight-point state, saves
						// GeneralInfo and renames the FightPoint, as OnSuccess does for the first
						// pick.
						string jsonDoc= enemyJsonList[pickedIndex].GetJsonDoc();
						JSONObject jObj = new JSONObject(jsonDoc);
						//拿到新的鬼怪數值
						this.fightPointState.realManData.acctId = jObj.getString("acctId");
						this.fightPointState.realManData.name = jObj.getString("userName");
						//修改更新fightPointState
						Singleton<GeneralInfo>.Instance.updateToDb(new UpdateGeneralInfoCallBack());
						//update FightPoint's userName
						this.fightPoint.userName = this.fightPointState.realManData.name; 
					}
				}
			}
			
			
			
			
			
			break;
		case BUTTON_ID_ATTACK: 
			// The battle data is prepared before the panel and its car container are hidden.
			this.startBattle();
			gameObject.SetActive (false);
			carContainer1.SetActive (false);
			break;
		case BUTTON_ID_BUTTON_X: 
			this.quit();
			break;
		default:
			
			break;
		}
	}
	public void onTouchDown (GameObject button, int buttonId) {
	}
	
	//隨機 enemyJsonList 的 index
	private int getUnusedRandomNumberOfJsonList() {
		
		//當只有 1 個的時候不隨機，之後得到的 jObject，取第0個
		if(enemyJsonList.Count == 1) {
			// A single entry is returned as index 0 without touching randomlyPickedIndex.
			return 0;
		}
		
		
		//當 seach的人 等於random到的次數，表示everyone 都search過了，清掉randomlist, 只保留當下那個。
		if (randomlyPickedIndex.Count == enemyJsonList.Count ) {
			
			// Once every index has been used, the history shrinks to the last one shown so that
			// the next pick differs from it. With 3 entries and history 0,2,1, the history becomes
			// just 1.
			int currentPickedNumber = randomlyPickedIndex[randomlyPickedIndex.Count - 1];
			randomlyPickedIndex.Clear();
			randomlyPickedIndex.Add(currentPickedNumber);
		}
		
		// Draws from 0 to Count − 1. A draw already in the history retries by recursion, so with
		// history 0,2 out of three entries only 1 can be returned.
		int randomInt = UnityEngine.Random.Range (0, enemyJsonList.Count);
		
		//如果有被random到同樣的 number, 這個number就是unusable的, 回到Push再隨機一次
		foreach (int i in this.randomlyPickedIndex) {
			if(randomInt == i) { return this.getUnusedRandomNumberOfJsonList(); }
		}
		
		//如果都沒有，表示這個number 是 unUsed的
		this.randomlyPickedIndex.Add(randomInt);
		
		return randomInt;
	}

	//顯示 player的detail (名稱, 等級....) : 搜尋player的時候一開始先呼叫這裡
	private void refreshUserDetailGUI (int pickedIndex) {
		// Reads the chosen list document and its id, then shares the label work with the overload
		// below.
		string jsonDoc = enemyJsonList[pickedIndex].GetJsonDoc();
		JSONObject jObj = new JSONObject (jsonDoc);
		string docId = enemyJsonList[pickedIndex].GetDocId();
		
		this.refreshUserDetailGUI(docId,jObj);
		
		if(!this.isPopFromFightPoint) {
			//有findNext 的時候保存
			savedCharData = new SavedCharData(docId,jObj);
		}
	}
	
	//api 根據 docId 得到玩家的acctId(enemyAcctId)
	//顯示 player的detail (名稱, 等級....) : 搜尋player的時候一開始先呼叫這裡
	private void refreshUserDetailGUI (string docId, JSONObject jObj) {
		// The fields are read as strings, and rankingScore and level are converted with
		// Convert.ToInt32.
		string acctId = jObj.getString ("acctId");
		string name = jObj.getString ("userName");
		int rankScore = Convert.ToInt32 (jObj.getString ("rankingScore"));
		int level = Convert.ToInt32 (jObj.getString ("level"));
		
		this.enemyBasicInfoDocId = docId;
		this.enemyAcctId = acctId;
		this.nameText.text = name;
		this.rankText.text = rankScore.ToString ();
		this.levelText.text = level.ToString ();
		// Also refreshes the Search Next price and the reward; the reward call stores goldReward
		// for startBattle.
		this.searchNextMoneyText.text = this.costOfFindingNext ().ToString ();
		this.rewardText.text = rewardOfPlayer(rankScore).ToString ();
	}

/*
 * 搜尋player :IslandGM裡的button 
 */
#region SearchPvpPlayerCallBack
	//玩家搜尋到結果
	public void OnSuccess(System.Object response)
	{
		// Ignores the reply when the panel is no longer enabled.
		if (!isActive) {
			return;
		}

		Storage storageResponse = (Storage)response;
		enemyJsonList = storageResponse.GetJsonDocList();
		// A new list starts a new no-repeat history.
		randomlyPickedIndex.Clear();
		//當查出來只有一個玩家時， 此玩家是自己故 btnFindNext 無效
		if(enemyJsonList.Count == 1 && !this.isPopFromFightPoint) { this.btnFindNext.SetActive(false);}
		else { this.btnFindNext.SetActive(true);}
		
		// Runs the same pick, show and fetch sequence as Search Next.
		int pickedIndex = this.getUnusedRandomNumberOfJsonList();
		this.refreshUserDetailGUI(pickedIndex);
		this.getPlayerDefenseConstruction();
		
		if(this.isPopFromFightPoint) {
			
			// In fight-point mode, the picked opponent becomes the fight point's real player, and
			// GeneralInfo is saved with it.
			string jsonDoc= enemyJsonList[pickedIndex].GetJsonDoc();
			JSONObject jObj = new JSONObject(jsonDoc); //use JSON to take out those attributes in second layer.
			this.fightPointState.realManData.acctId = jObj.getString("acctId");
			this.fightPointState.realManData.name = jObj.getString("userName");
			//修改更新fightPointState
			Singleton<GeneralInfo>.Instance.updateToDb(new UpdateGeneralInfoCallBack());
			//update FightPoint's userName
			this.fightPoint.userName = this.fightPointState.realManData.name;
			
		}	
		
		// From now on, Search Next picks within this list instead of searching again.
		notGetListYet = false;
	}
	
	public void OnException(System.Exception ex)
	{
		if (!isActive) {
			return;
		}
		
		// Error code 0 resends the same query, and 2608 widens the score range and retries. Once
		// the offset reaches 1, the not-found text shows without the spinner. Any other code is
		// logged with the account id and shown in a dialog.
		App42Exception appException =  (App42Exception)ex;
		int appErrorCode = appException.GetAppErrorCode();
		
		if(appErrorCode == 0) {
			//resend
			this.searchPlayer();
			
		} else if(appErrorCode == 2608 ) {
			
			
			
			//找不到旁邊的玩家，自動增加offset
			if(rangeOffset < 1) {
				// The offset goes 0.2, 0.4, 0.6, 0.8 and so on, and the ranged query is sent again
				// each time.
				rangeOffset += RANGE_OFFSET_INCREMENT;
				this.searchPlayer();
			} else {
				searchPlayerText.text = LocalizationText.GetText("not found player");
				loadingSpinner.SetActive (false);
			}
			
			
		} else {
			
			SendLog.getInstance().error("PvpPanel -> SearchPvpPlayerCallBack onResult():" + ex.Message + " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
			
			string str = ex.Message + " " + appErrorCode;
			
			GameObject prefab =  Resources.Load ("GUI/BasicDialog") as GameObject;
			GameObject gameObj = Instantiate (prefab,Vector3.zero,Quaternion.identity) as GameObject;
			BasicDialog bDialog = gameObj.GetComponent<BasicDialog> ();
			bDialog.dialogId = PvpPanel.DIALOG_ID_CLOSEDIALOG;
			bDialog.startSingleButtonDialogWithText(str,this,null);
		}
	}
	
	//===== BasicDialog.OnClickListener
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
	{
		
	
		// Any button of a DIALOG_ID_CLOSEDIALOG dialog destroys it; other dialog ids are ignored.
		switch (dialogId) {
		
		case PvpPanel.DIALOG_ID_CLOSEDIALOG:
			GameObject.Destroy (dialog);
			break;
		
		default:
			break;
		}
	}
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
	{
		
	}

	//扣除搜尋下一個人的金錢
	private class UpdateMoneyAndSearchPlayerServerCallBack : ResultCallBack
	{
		/// <summary>
		/// Holds the panel so that failure dialogs report their button clicks to it.
		/// </summary>
		private PvpPanel caller;
		public UpdateMoneyAndSearchPlayerServerCallBack(PvpPanel caller) {
			this.caller = caller;
		}
		/// <summary>
		/// Success does nothing further. Error code 0 resends the money update with this same
		/// callback, so it keeps retrying while the code stays 0. Other failures are logged with
		/// the account id and shown in a dialog.
		/// </summary>
		public void onResult (bool success, Exception ex, int appErrorCode) {
			if(success) {
				
			}
			//重試
			else if(appErrorCode == 0) {
				OwnedMoney.getInstance().updateToDb(this);
				
			} else {
				
				SendLog.getInstance().error("PvpPanel -> UpdateMoneyAndSearchPlayerServerCallBack:" + ex.Message + " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
				
				string str = ex.Message + " " + appErrorCode;
				
				GameObject prefab =  Resources.Load ("GUI/BasicDialog") as GameObject;
				GameObject gameObj = Instantiate (prefab,Vector3.zero,Quaternion.identity) as GameObject;
				BasicDialog bDialog = gameObj.GetComponent<BasicDialog> ();
				bDialog.dialogId = PvpPanel.DIALOG_ID_CLOSEDIALOG;
				bDialog.startSingleButtonDialogWithText(str,caller,null);
			}
		}
	}
	
#endregion
	
	
	
#region GetPlayerOwnedItems

	//這個只會有第一層是玩家自己的構裝
	private class GetPlayerOwnedItems : App42CallBack {
		/// <summary>
		/// Creating this callback turns on the panel's loading indicator, and both result paths
		/// turn it off.
		/// </summary>
		private PvpPanel caller;
		public GetPlayerOwnedItems(PvpPanel caller) {
			this.caller = caller;
			caller.loadingIndicatorOfGettingCons.SetActive (true);
		}

		public void OnSuccess(System.Object response)
		{
			if (!isActive) {
				return;
			}

			caller.loadingIndicatorOfGettingCons.SetActive (false);
			Storage storageResponse = (Storage)response;
			IList<Storage.JSONDocument> jDocList = storageResponse.GetJsonDocList();
			// Only the first returned document is read; it holds the defence construction ids and
			// the full constructions array.
			string jsonDoc = jDocList[0].GetJsonDoc();
			JSONObject jObj = new JSONObject(jsonDoc); //use JSON to take out those attributes in second layer.
			
			Construction construction1_1 = null;
			Construction construction1_2 = null;
			int defConstructionId1 = System.Convert.ToInt32(jObj.getString("defendConstruction1Id"));
			int defConstructionId2 = System.Convert.ToInt32(jObj.getString("defendConstruction2Id"));
			JSONArray constructionJSONArray = jObj.getJSONArray("constructions");
			// Scans every construction and keeps the ones whose ids match the first and second
			// defence ids. An unmatched second id leaves construction1_2 null.
			for (int j=0; j<constructionJSONArray.Count(); j++) {
				Construction constructionInList = ConstructionHelper.constructionFromJSON(constructionJSONArray.get(j) as JSONObject);
				if(constructionInList.id.Equals(defConstructionId1)) {
					construction1_1 = constructionInList;
				} else if (constructionInList.id.Equals(defConstructionId2)) {
					construction1_2 = constructionInList;
				}
			}
			
			
			// A missing second construction sets cSimpleData2b to null, which limits the page
			// arrows and label to one page.
			caller.cSimpleData2a = construction1_1.items;
			if(construction1_2 != null) {
				caller.cSimpleData2b = construction1_2.items;
			} else {
				caller.cSimpleData2b = null;
			}
			// Starts on the first page, then switches from the searching page to the detail page
			// and draws it.
			caller.consPage = 0;
			
			caller.showPlayerDetailPage(true);
			caller.refreshConstructions();
		}
		
		
		public void OnException(System.Exception ex)
		{
			if (!isActive) {
				return;
			}

			caller.loadingIndicatorOfGettingCons.SetActive (false);
			
			// Error code 0 shows the localized no-internet text; other codes show the exception
			// message and the code.
			App42Exception appException =  (App42Exception)ex;
			int appErrorCode = appException.GetAppErrorCode();
			
			
			UnityEngine.Debug.Log("appErrorCode: " + appErrorCode + "  " + ex.Message);
			// The searching page says why, without its spinner; opening the panel again asks again.
			caller.showPlayerDetailPage(false);
			caller.searchPlayerText.text = appErrorCode == 0 ? LocalizationText.GetText("no internet") : ex.Message + " " + appErrorCode;
			caller.loadingSpinner.SetActive (false);
		}
	}
#endregion

	private class UpdateGeneralInfoCallBack : ResultCallBack
	{
		/// <summary>
		/// Resends the GeneralInfo update with this callback on error code 0; success and other
		/// failures are ignored.
		/// </summary>
		public void onResult (bool success, Exception ex, int appErrorCode) {
			if(!success) {
				if( appErrorCode == 0) {
					Singleton<GeneralInfo>.Instance.updateToDb(this);
				}
			}
		}
	}
}
