/*
 * Lets the player page through owned constructions three at a time, select one, and then start a
 * battle with it, edit it, insert a new one, delete it or assign it as a defense team. Start wires
 * every button to onTouchUp, computes the page count, and either restores a selection carried in
 * MapGetInitState from a previous scene or shows page 1. selectedCarIndex, an index into the full
 * owned list, is the shared state: clickPanelAction sets it and the action cases read it. Edits
 * and inserts store that index in MapGetInitState and async-load the ConstructionGUI scene.
 * Deletes are saved through OwnedItem.updateToDb, with DeleteCarCallBack handling the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooseConstructionPage : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener
{
	/// <summary>
	/// Each dialog is given one of these ids, and onDialogButtonClicked switches on it to know
	/// which dialog was clicked, so the values must differ from one another.
	/// </summary>
	private const int DIALOG_ID_DELETE_CAR = 1;
	private const int DIALOG_ID_NOT_ENOUGH_ENERGY = 493;
	private const int DIALOG_ID_DELETE_CAR_ERROR = 432132;
	private const int DIALOG_ID_CLOSE_DIALOG = 8238;

	// texts
	public GUIText titleText;

	// panels
	public GameObject carBox1;
	public GameObject carBox2;
	public GameObject carBox3;
	/// <summary>
	/// Cached in Start so highLightSelectedCarPanel can recolor the three boxes directly.
	/// </summary>
	private SpriteRenderer sRendererCarBox1, sRendererCarBox2, sRendererCarBox3;
	/// <summary>
	/// Base sorting order for loaded pieces. With the default 10, car sprites get 12, and wheels
	/// and character faces get 13, so they draw above the box.
	/// </summary>
	public int bgSortingLayer = 10;
	
	public Color colorPanelNormal, colorPanelClicked;
	
	public GameObject carContainer1;
	public GameObject carContainer2;
	public GameObject carContainer3;
	
	public GameObject chooseAbilityPanel;
	public DefenseConstructionPanel defenseConstructionPanel;
	
	
	
	
	/// <summary>
	/// Builder N fills carContainerN; a construction at list index i is drawn by builder i%3.
	/// </summary>
	public ConstructionBuilder cBuilder1;
	public ConstructionBuilder cBuilder2;
	public ConstructionBuilder cBuilder3;

	/// <summary>
	/// 1-based. totalPage is recomputed from the owned count by setTotalPageFromDb.
	/// </summary>
	private int currentPage = 1;
	private int totalPage = 1;

	public GUIText textPage;
	public GUIText textTitle;
	
	// buttons
	public BasicButton bBtnCarUse;
	public BasicButton bBtnCarEdit;
	public BasicButton bBtnCarUseAsDefense;
	public BasicButton bBtnCarDelete;
	public BasicButton bBtnLeft;
	public BasicButton bBtnRight;
	public BasicButton bBtnPlus;
	public BasicButton bBtnX;
	
	// Icons
	public Texture2D iconEnergy;
	
	//
	private List<Construction> ownedConstructions;
	/// <summary>
	/// Index into the whole ownedConstructions list, not into the page; -1 means nothing is
	/// selected. Edit, battle, delete and defense actions index the list with it, so they rely on
	/// clickPanelAction having set it.
	/// </summary>
	private int selectedCarIndex = -1;
	
	/// <summary>
	/// False while a toast's duration runs, so repeated taps do not stack toasts.
	/// </summary>
	private bool canShowToast = true;
	
	private AsyncOperation async;
	
	// used by DefenseConstructionPanel
	public int defenseConstructionNumber;
	
	#region MonoBehaviourMethod
	private void Awake(){
		titleText.text	= LocalizationText.GetText("TROOPS");
	}
	
	private void Start() {
		
		sRendererCarBox1 = carBox1.GetComponent<SpriteRenderer>();
		sRendererCarBox2 = carBox2.GetComponent<SpriteRenderer>();
		sRendererCarBox3 = carBox3.GetComponent<SpriteRenderer>();
		
		
		// Action buttons stay hidden until a box is picked; clickPanelAction reveals them.
		bBtnCarUse.gameObject.SetActive(false);
		bBtnCarEdit.gameObject.SetActive(false);
		bBtnCarUseAsDefense.gameObject.SetActive(false);
		bBtnCarDelete.gameObject.SetActive(false);
		
		// assign button listeners
		carBox1.GetComponent<BasicButton>().listener	= this;
		carBox2.GetComponent<BasicButton>().listener	= this;
		carBox3.GetComponent<BasicButton>().listener	= this;
		
		bBtnCarUse.listener	= this;
		bBtnCarEdit.listener	= this;
		bBtnCarUseAsDefense.listener	= this;
		bBtnCarDelete.listener	= this;
		
		bBtnLeft.listener	= this;
		bBtnRight.listener	= this;
		bBtnPlus.listener	= this;
		bBtnX.listener	= this;
		
		ownedConstructions = Singleton<OwnedItem>.Instance.constructionsOwned;
		
		// Builders are bound to their containers before any display call, since
		// displayConstructionFromDbAccordingToPage draws through them.
		cBuilder1.startWithCarContainer(carContainer1);
		cBuilder2.startWithCarContainer(carContainer2);
		cBuilder3.startWithCarContainer(carContainer3);
		
		// Must run after ownedConstructions is set and before setInitialState or setCurrentPage,
		// which write the page label from totalPage.
		setTotalPageFromDb();
		
		// if theres any passed data from other GUI
		bool isForwardFromPreviousGUI = setInitialState();
		// state -> as normal
		if (!isForwardFromPreviousGUI) {
			setCurrentPage(1);
			displayConstructionFromDbAccordingToPage();
		}
	}

	void OnEnable()
	{
		// Clears this flag on the scene-wide state object whenever the panel is shown. The insert
		// and edit actions set it back to true just before leaving for the construction scene.
		MapGetInitState getPassData	= GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
		getPassData.showChooseConstructionPanel	= false;
	}
	
	#endregion
	

	/// <summary>
	/// Only stored here. It takes effect on the next clickPanelAction, which shows the use button
	/// from this flag, and it is handed to MapGetInitState before a scene change.
	/// </summary>
	public void showTickButton(bool show){
		showBtnTick	= show;
	}

	private bool showBtnTick	= false;
	public void showSetDefenseButton(bool show){
		showBtnUseAsDefense	= show;
	}
	
	private bool showBtnUseAsDefense	= false;
	
	public void disableTickAndDefenseButton(){
		bBtnCarUse.gameObject.SetActive(false);
		bBtnCarUseAsDefense.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Restores a selection saved before a scene change. Example: a saved index of 4 gives page
	/// 4/3+1 = 2 and panel 4%3 = 1, so the middle box on page 2 is selected and highlighted. When
	/// the saved index is -1 it returns false, and Start shows page 1 instead.
	/// </summary>
	private bool setInitialState(){
		bool isForwardFromPreviousGUI	= false;
		MapGetInitState getPassData	= GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
		if(getPassData.chooseConstructionPanelSelectedIndex!=-1){
			isForwardFromPreviousGUI	= true;
			this.selectedCarIndex	= getPassData.chooseConstructionPanelSelectedIndex;
			
			// set page and index according to returnedIndex, just +1 since it will -1 when searching from DB
			int selectedPage	= selectedCarIndex/3 + 1;
			
			setCurrentPage(selectedPage);
			displayConstructionFromDbAccordingToPage();
			
			int panelNum = selectedCarIndex%3;
			
			clickPanelAction(panelNum);
		}
		return isForwardFromPreviousGUI;
	}

	/// <summary>
	/// Rounds up: 7 constructions give 7/3 = 2 pages, plus one for the remainder, so 3.
	/// </summary>
	private void setTotalPageFromDb(){
		this.totalPage = ownedConstructions.Count / 3;
		if(ownedConstructions.Count % 3 > 0){
			totalPage ++;
		}
		
		textPage.text	= currentPage+"/"+totalPage;
	}
	
	private void setCurrentPage(int page){
		this.currentPage	= page;
		textPage.text	= currentPage+"/"+totalPage;
	}
	
	/// <summary>
	/// Draws the up to three constructions of currentPage, starting at index (currentPage-1)*3.
	/// With 5 constructions on page 2, index is 3 and length is min(3, 2) = 2, so box 3 and its
	/// container are hidden. Boxes 2 and 3 are reactivated first so that a shorter previous page
	/// does not leave them hidden; box 1 is never hidden.
	/// </summary>
	public void displayConstructionFromDbAccordingToPage(){
		int index	= currentPage*3-1-(3-1);
		
		if(ownedConstructions == null){
			ownedConstructions = Singleton<OwnedItem>.Instance.constructionsOwned;
		}
		
		int length	= Mathf.Min(3, ownedConstructions.Count-index);
		
		
		// hide first if less than max panel
		this.carBox2.SetActive(true);
		this.carBox3.SetActive(true);
		this.carContainer2.SetActive(true);
		this.carContainer3.SetActive(true);
		
		if(length < 2){
			this.carBox2.SetActive(false);
			this.carContainer2.SetActive(false);
		}
		if(length < 3){
			this.carBox3.SetActive(false);
			this.carContainer3.SetActive(false);
		}
		
		// Each builder is cleared before reloading, so pieces from the previously shown page are
		// removed.
		for(int i=index;i<index+length;i++){
			int panelNum	= i%3;
			ConstructionBuilder theBuilder	= panelNum==0 ? cBuilder1 : panelNum==1 ? cBuilder2 : cBuilder3;
	
			Construction cons	= ownedConstructions[i];
			theBuilder.cleanAll();
			
			string consName	= cons.constructionName;
			CharacterSimpleData[] cSimpleData	= cons.items;
	
			
			// StartCoroutine runs the coroutine at once up to its single yield, so all pieces are
			// built during this call.
			StartCoroutine(loadCharactersToPanel(cSimpleData.Length, cSimpleData, theBuilder));
		}
	}
	
	/// <summary>
	/// A car entry replaces the builder's car. Any other entry is placed as a character face at its
	/// stored local position and rotation, then given its sorting order.
	/// </summary>
	IEnumerator loadCharactersToPanel(int length, CharacterSimpleData[] cSimpleData, ConstructionBuilder theBuilder){
		for(int j=0;j<cSimpleData.Length;j++){
			CharacterSimpleData simpleData	= cSimpleData[j];
			
			GameObject createdGameObj;
			
			if(simpleData.isCar){
				createdGameObj	= theBuilder.replaceCar(simpleData.id);
				setChildRendererLayer(createdGameObj, "GUI", bgSortingLayer+2, true);
			} else {
				createdGameObj	= theBuilder.addCharacterFaceInLocalPosition(simpleData.id, simpleData.position, simpleData.rotationZ);
				setChildRendererLayer(createdGameObj, "GUI", bgSortingLayer+3, false);
			}
		}
		yield return null;
	}
	
	// change SortingLayer for new instantiate gameobjects, lack in Unity
	private void setChildRendererLayer(GameObject gameObj, string LayerName, int layerNumber, bool isCar){
		if(!isCar){
			SpriteRenderer[] childrenRenderer	= gameObj.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer a in childrenRenderer){
				a.sortingLayerName	= LayerName;
				a.sortingOrder	= layerNumber;
			}
		} else {
			SpriteRenderer[] childrenRenderer	= gameObj.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer a in childrenRenderer){
				a.sortingLayerName	= LayerName;
				if(isCar){
					if(a.name == "wheel1" || a.name == "wheel2"){
						a.sortingOrder	= layerNumber+1; // for car wheel
						continue;
					}
				}
					a.sortingOrder	= layerNumber;
			}
		}
	}
	#region BasicButton.OnTouchListener Methods

	/// <summary>
	/// Button ids: 101 to 103 select a box; 1 and 3 page left and right; 2 inserts a construction;
	/// 4 spends energy and starts a battle; 5 edits; 6 asks to delete; 7 assigns a defense slot; -1
	/// closes. Paths that return early skip the audio call at the end.
	/// </summary>
	public void onTouchUp(GameObject button, int buttonId) {
		switch (buttonId){
			case 101: //box1
				clickPanelAction(0);
				break;
			case 102: //box2
				clickPanelAction(1);
				break;
			case 103: //box3
				clickPanelAction(2);
				break;
		case 1:	//left
			// Clamped at page 1, so on the first page nothing changes and the method returns.
			// After a page change the highlight is reapplied, since the selected index may lie on
			// the newly shown page.
			int prevPage	= Mathf.Max(currentPage-1, 1);
			if(currentPage == prevPage)
				return;
			setCurrentPage(prevPage);
			displayConstructionFromDbAccordingToPage();
			highLightSelectedCarPanel();
			break;
		case 2:	//plus
			// max construction limit <-------------
			if (Singleton<OwnedItem>.Instance.constructionsOwned.Count >= OwnedItem.MAX_CONSTRUCTION_NUMBER) {
				GameObject obj = (GameObject) Resources.Load("GUI/BasicDialog");
				GameObject gui = (GameObject) Instantiate(obj);
				BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
				BasicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;

				BasicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("building reach max1") + OwnedItem.MAX_CONSTRUCTION_NUMBER + LocalizationText.GetText("building reach max2"), this);
			} else {
				// The new construction is inserted at the selected index, or at 0 with no
				// selection. That same index is then read back and passed on, so the editor opens
				// the newly inserted entry.
				int emptySlotIndex	= 0;
				if(selectedCarIndex >= 0){
					emptySlotIndex	= selectedCarIndex;
				}
				
				Singleton<OwnedItem>.Instance.addOwnedContructionsAtIndex(emptySlotIndex);
				
				PassDataToConstructionGUI passDataCons	= GameObject.Find("_Pass DataToConstruction").GetComponent<PassDataToConstructionGUI>();
				passDataCons.passingConstruction	= ownedConstructions[emptySlotIndex];
				passDataCons.indexOfOwnedConstructions	= emptySlotIndex;

				// The index and the two button flags saved here let setInitialState restore this
				// selection when the panel is built again.
				MapGetInitState getInit	= GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
				getInit.showChooseConstructionPanel	= true;
				getInit.showChooseConsPanel(showBtnTick, showBtnUseAsDefense);
				getInit.chooseConstructionPanelSelectedIndex	= emptySlotIndex;

				changeToConstructionGUI();
			}
			break;
		case 3:	//right
			
			int nextPage	= Mathf.Min(currentPage+1, totalPage);
			if(currentPage == nextPage)
				return;
			setCurrentPage(nextPage);
			displayConstructionFromDbAccordingToPage();
			highLightSelectedCarPanel();
				
			break;
		case 4:	//x
			OwnedMoney money	= OwnedMoney.getInstance();
			// Costs 2 energy, taken before the battle data is built. With less than 2, a dialog is
			// shown, the panel closes and nothing else runs.
			if(money.energy >= 2){
				money.energy -= 2;
			} else {
				GameObject obj = (GameObject)Resources.Load("GUI/BasicDialog");
				GameObject gui = (GameObject)Instantiate(obj);
				BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
				BasicDialog.dialogId = DIALOG_ID_NOT_ENOUGH_ENERGY;

				BasicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("minimum energy start battle1") + 2 + LocalizationText.GetText("minimum energy start battle2"), this, iconEnergy);
				quitPanel();
				return;
			}

			GameObject battleSceneData  = GameObject.Find("_Pass Data To Battle Scene");
			BattleSceneGetData battlePassedData = battleSceneData.GetComponent<BattleSceneGetData>();
			CharacterDataDb charDataDb			= CharacterDataDb.getInstance();
			
			Construction passConstruction	= ownedConstructions[selectedCarIndex];
			
			CharacterSimpleData[] cSimpleData	= passConstruction.items;
			CharacterData[] cData	= new CharacterData[cSimpleData.Length];
			// Each stored item is expanded into full character data at the player's current level.
			for(int i=0;i<cSimpleData.Length;i++){
				cData[i]	= charDataDb.getCharacterData(cSimpleData[i], true, Singleton<BasicInfo>.Instance.level);
			}
			
			battlePassedData.cData1a	= cData;
			battlePassedData.constructions1	= new Construction[]{passConstruction};
			
			// The battle continues through the ability panel. hasDialog is set true after
			// quitPanel has cleared it, so the island still counts a dialog as open.
			chooseAbilityPanel.SetActive(true);
			quitPanel();
			
			IslandGM islandGM	= FindObjectOfType<IslandGM>();
			islandGM.hasDialog	= true;
			break;
		case 5:
			PassDataToConstructionGUI passDataToConstruction	= GameObject.Find("_Pass DataToConstruction").GetComponent<PassDataToConstructionGUI>();
			passDataToConstruction.passingConstruction	= ownedConstructions[selectedCarIndex];
			passDataToConstruction.indexOfOwnedConstructions	= selectedCarIndex;

			MapGetInitState getInitData	= GameObject.Find("_Pass Data GetInitialState").GetComponent<MapGetInitState>();
			getInitData.showChooseConstructionPanel	= true;
			getInitData.showChooseConsPanel(showBtnTick, showBtnUseAsDefense);
			getInitData.chooseConstructionPanelSelectedIndex	= selectedCarIndex;
		
			changeToConstructionGUI();
			break;
		case 6:
			GameObject dialogPrefab = (GameObject)Resources.Load("GUI/BasicDialog");
			GameObject dialogObj = (GameObject)Instantiate(dialogPrefab);
			BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
			basicDialog.dialogId = DIALOG_ID_DELETE_CAR;
			basicDialog.startYesNoDialogWithText(LocalizationText.GetText("delete slot?"), this);
			
			break;
		case 7:
			// A construction cannot fill both defense slots: for slot 1 it is checked against slot
			// 2's id, and vice versa. With any other slot number it is checked against slot 1 and
			// no slot is written.
			int anotherDefenseConstructionId	= defenseConstructionNumber==1 ? Singleton<OwnedItem>.Instance.defendConstruction2Id : Singleton<OwnedItem>.Instance.defendConstruction1Id;
			
			if(ownedConstructions[selectedCarIndex].id == anotherDefenseConstructionId){
				loadToast(LocalizationText.GetText("defense team used already"), 1.5f);
			} else {
				if(defenseConstructionNumber == 1){
					Singleton<OwnedItem>.Instance.defendConstruction1Id	= ownedConstructions[selectedCarIndex].id;
				} else if(defenseConstructionNumber == 2){
					Singleton<OwnedItem>.Instance.defendConstruction2Id	= ownedConstructions[selectedCarIndex].id;
				}
				
				defenseConstructionPanel.gameObject.SetActive(true);
				defenseConstructionPanel.setPanelActive(true);
				
				defenseConstructionPanel.refreshDefenseConstruction(1);
				defenseConstructionPanel.refreshDefenseConstruction(2);
				
				// Only hides this panel. Unlike quitPanel, it leaves islandGM.hasDialog unchanged,
				// since the defense panel is now open.
				setPanelActive(false);
			}
			break;
		case -1: //close
			quitPanel();
			break;
		}
		Singleton<LoadAudio>.Instance.load();

	}

	public void onTouchDown(GameObject button, int buttonId){}
	#endregion
	
	/// <summary>
	/// Does nothing while a previous toast's duration is still running.
	/// </summary>
	private void loadToast(string msg, float toastDuration){
		if (canShowToast) {
			GameObject obj = (GameObject)Resources.Load("GUI/Basic Toast");
			GameObject toastGUI = (GameObject)Instantiate(obj);
			BasicToast toast = toastGUI.GetComponent<BasicToast>();
			toast.setMsg(msg).setSize(new Vector2(400, 250)).setDuration(toastDuration).commit();
			StartCoroutine(disableTouchWithinDuration(toastDuration));
		}
	}
	
	IEnumerator disableTouchWithinDuration(float duration){
		canShowToast = false;
		yield return new WaitForSeconds(duration);
		canShowToast = true;
	}

	/// <summary>
	/// Hides the panel and its containers, and tells IslandGM that no dialog is open.
	/// </summary>
	private void quitPanel() {
		setPanelActive(false);
		IslandGM islandGM	= FindObjectOfType<IslandGM>();
		islandGM.hasDialog	= false;
	}
	
	
	private void setPanelActive(bool active){
		if(!active){
			gameObject.SetActive(false);
			carContainer1.SetActive(false);
			carContainer2.SetActive(false);
			carContainer3.SetActive(false);
		} else {
			carContainer1.SetActive(true);
			carContainer2.SetActive(true);
			carContainer3.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows a loading toast, then starts loading the ConstructionGUI scene asynchronously; the
	/// operation is kept in async.
	/// </summary>
	private void changeToConstructionGUI(){
		GameObject obj          = (GameObject)Resources.Load("GUI/Toast Loading");
		GameObject dialogLoadingGO= (GameObject)Instantiate(obj);
		ToastLoading loading      = dialogLoadingGO.GetComponent<ToastLoading>();
		loading.loadingMsg        = LocalizationText.GetText("Loading...");
		StartCoroutine(LoadALevel("ConstructionGUI"));
	}
	
	IEnumerator LoadALevel(string levelName) {
		async	= Application.LoadLevelAsync(levelName);
		yield return async;
	}
	
	/// <summary>
	/// Shows the use and defense buttons as the two flags allow, and always shows edit. Delete is
	/// shown only when more than one construction is owned, so the last one cannot be deleted.
	/// Example: panel 2 on page 3 gives index (3-1)*3+2 = 8.
	/// </summary>
	private void clickPanelAction(int panelNumber){
		bBtnCarUse.gameObject.SetActive(showBtnTick);
		bBtnCarUseAsDefense.gameObject.SetActive(showBtnUseAsDefense);
		bBtnCarEdit.gameObject.SetActive(true);
		if (ownedConstructions.Count <= 1) {
			bBtnCarDelete.gameObject.SetActive(false);
		} else {
			bBtnCarDelete.gameObject.SetActive(true);
		}

		selectedCarIndex	= (currentPage-1)*3 + panelNumber;
		highLightSelectedCarPanel();
	}
	
	/// <summary>
	/// Resets all three boxes, then marks the one whose list index equals selectedCarIndex. When
	/// the selection lies on another page, no box is marked.
	/// </summary>
	private void highLightSelectedCarPanel(){
				sRendererCarBox1.color	= colorPanelNormal;
				sRendererCarBox2.color	= colorPanelNormal;
				sRendererCarBox3.color	= colorPanelNormal;
		
		int pageIndex1	= (currentPage-1)*3;
		int pageIndex2	= (currentPage-1)*3+1;
		int pageIndex3	= (currentPage-1)*3+2;
		
		if(pageIndex1 == selectedCarIndex){
			sRendererCarBox1.color	= colorPanelClicked;
		} else if(pageIndex2 == selectedCarIndex){
			sRendererCarBox2.color	= colorPanelClicked;
		} else if(pageIndex3 == selectedCarIndex){
			sRendererCarBox3.color	= colorPanelClicked;
		}
	}
	
	#region BasicDialog.OnClickListener Methods

	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog) {
		switch (dialogId) {
		case DIALOG_ID_NOT_ENOUGH_ENERGY:
			Destroy(dialog);
			break;
		// Deletes locally first, then recomputes the pages and clamps the current page. With 4
		// constructions and page 2 shown, deleting one leaves 3 and totalPage 1, so the page
		// becomes 1. Selection and highlights are cleared before the change is sent to the server.
		case DIALOG_ID_DELETE_CAR: //delete car 1
			Singleton<OwnedItem>.Instance.deleteOwnedConstructionsAtIndex(selectedCarIndex);
			setTotalPageFromDb();
			setCurrentPage(Mathf.Min(currentPage, totalPage));

			displayConstructionFromDbAccordingToPage();
			bBtnCarUse.gameObject.SetActive(false);
			bBtnCarEdit.gameObject.SetActive(false);
			bBtnCarDelete.gameObject.SetActive(false);
			bBtnCarUseAsDefense.gameObject.SetActive(false);
			selectedCarIndex = -1;
			sRendererCarBox1.color	= colorPanelNormal;
			sRendererCarBox2.color	= colorPanelNormal;
			sRendererCarBox3.color	= colorPanelNormal;
			
			Destroy(dialog);

			GameObject obj          = (GameObject)Resources.Load("GUI/Toast Loading");
			GameObject dialogLoadingGO= (GameObject)Instantiate(obj);
			ToastLoading loading      = dialogLoadingGO.GetComponent<ToastLoading>();
			loading.loadingMsg        = LocalizationText.GetText("Loading...");
			// DeleteCarCallBack removes this loading toast once the server answers.
			Singleton<OwnedItem>.Instance.updateToDb(new DeleteCarCallBack(dialogLoadingGO, this));
			
			break;
		// This dialog's button only resends the server update; the local delete has already
		// happened.
		case DIALOG_ID_DELETE_CAR_ERROR: //delete car ERROR
			Destroy(dialog);
			GameObject retryLoadingPrefab          = (GameObject)Resources.Load("GUI/Toast Loading");
			GameObject retryLoadingGO= (GameObject)Instantiate(retryLoadingPrefab);
			ToastLoading  retryLoading      = retryLoadingGO.GetComponent<ToastLoading>();
			retryLoading.loadingMsg        = LocalizationText.GetText("Loading...");
			Singleton<OwnedItem>.Instance.updateToDb(new DeleteCarCallBack(retryLoadingGO, this));
			break;
		case DIALOG_ID_CLOSE_DIALOG:
			Destroy(dialog);
			break;
		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog) {}

	#endregion
	
	/// <summary>
	/// Receives the result of saving a delete. On success it only removes the loading toast. On
	/// failure it also opens a single-button dialog with the DELETE_CAR_ERROR id, and clicking that
	/// dialog in the page retries the save. Code 0 shows the localized no-internet text; any other
	/// code is logged and its message shown.
	/// </summary>
	private class DeleteCarCallBack : ResultCallBack {
		
		private GameObject loadingDialog;
		private ChooseConstructionPage caller;
		
		public DeleteCarCallBack (GameObject loadingDialog, ChooseConstructionPage caller){
			this.loadingDialog	= loadingDialog;
			this.caller	= caller;
		}
		
		public void onResult (bool success, System.Exception ex, int appErrorCode){
			if (success) {
				destroyLoadDialog();
			} else {
				if(appErrorCode == 0){
					GameObject obj = (GameObject) Resources.Load("GUI/BasicDialog");
					GameObject gui = (GameObject) Instantiate(obj, Vector3.zero, Quaternion.identity);
					BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
					BasicDialog.dialogId = DIALOG_ID_DELETE_CAR_ERROR;

					BasicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), caller);
					destroyLoadDialog();
				}else {
					SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" +ex.Message+ " appErrorCode: "+appErrorCode+" acctId: "+Singleton<BasicInfo>.Instance.acctId);
					
					string messageReport = ex.Message + " " + appErrorCode;
                
					GameObject obj = (GameObject) Resources.Load("GUI/BasicDialog");
					GameObject gui = (GameObject) Instantiate(obj, Vector3.zero, Quaternion.identity);
					BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
					BasicDialog.dialogId = DIALOG_ID_DELETE_CAR_ERROR;

					BasicDialog.startSingleButtonDialogWithText(messageReport, caller, null);
					destroyLoadDialog();
				}
			}
		}
		
		
		private void destroyLoadDialog(){
			if(loadingDialog != null){
				Destroy(this.loadingDialog);
			}
		}
	}
	
}
