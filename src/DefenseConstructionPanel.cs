/*
 * Shows the player's two defense constructions and lets them be changed or cleared, saving to the
 * server when the panel closes. Tapping a slot hides this panel, opens the choose panel through
 * IslandGM and sets that panel's defenseConstructionNumber. The choose panel then writes the slot,
 * reactivates this panel and refreshes both slots. hasChangeDefenseTeam marks unsaved changes:
 * quitPanel calls OwnedItem.updateToDb only when it is set, and onResult clears it on success. A
 * no-internet failure opens a dialog whose button retries the save.
 */
using UnityEngine;
using System.Collections;

public class DefenseConstructionPanel : MonoBehaviour, ResultCallBack, BasicButton.OnTouchListener, BasicDialog.OnClickListener{
	
	private const int DIALOG_ID_INTERNET_ERROR	= 9484;
	private const int DIALOG_ID_CLOSE_DIALOG 	= 9437;
	
	public ConstructionBuilder constructionBuilder1;
	public ConstructionBuilder constructionBuilder2;
	
	public GameObject carContainer1;
	public GameObject carContainer2;
	
	public BasicButton[] basicButtons;
	
	public ChooseConstructionPage chooseConsPanel;
	public IslandGM islandGM;
	
	public GUIText titleText;
	
	/// <summary>
	/// True after any slot change until a save succeeds. A failed save leaves it set, so the next
	/// close tries again.
	/// </summary>
	private bool hasChangeDefenseTeam = false;
	private GameObject loadingDialog;
	/// <summary>
	/// Same ordering as the choose panel: with this base, cars get 12, and wheels and faces get 13.
	/// </summary>
	private int bgSortingLayer = 10;
	private ClickDialogOutside clickDialogOutside;
	#region MonoBehaviorMethod
	private void Awake(){
			titleText.text	= LocalizationText.GetText("Defense Troops");

		foreach (BasicButton btn in basicButtons){
			btn.listener = this;
			btn.manuallyResetInputAxes = false;
		}
		
		constructionBuilder1.startWithCarContainer(carContainer1);
		constructionBuilder2.startWithCarContainer(carContainer2);

		// A click outside the panel closes it through quitPanel, so it saves exactly like the
		// finish button.
		clickDialogOutside   = GetComponent<ClickDialogOutside>();
		clickDialogOutside.clickDialogOutsideDelegate = quitPanel;
		clickDialogOutside.resetRect();
	}
	
	private void Start(){
		// The tutorial starts only while the PlayerPrefs key is missing or 0, and only if no
		// tutorial controller clone already exists in the scene.
		if(!PlayerPrefs.HasKey("set def cons tutorial showed") || 
		   PlayerPrefs.GetInt("set def cons tutorial showed") == 0 ){
			if(GameObject.Find("tutorial controller(Clone)")==null){
				GameObject tutorialController	= (GameObject)Resources.Load("tutorial controller");
				GameObject tutorialGO	= (GameObject)Instantiate(tutorialController);
				TutorialSceneController tutorial	= tutorialGO.GetComponent<TutorialSceneController>();
				tutorial.startPickDefenseConstructionTutorial();
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Clears the slot's builder, then rebuilds it from the construction whose id is stored for
	/// that slot. When the lookup gives null, the slot stays empty.
	/// </summary>
	public void refreshDefenseConstruction(int defenseConsNumber){
		ConstructionBuilder theBuilder	= defenseConsNumber == 1 ? constructionBuilder1 : constructionBuilder2;
		int defenseConstructionId	= defenseConsNumber == 1 ? Singleton<OwnedItem>.Instance.defendConstruction1Id : Singleton<OwnedItem>.Instance.defendConstruction2Id;
		
		theBuilder.cleanAll();
		Construction cons	= Singleton<OwnedItem>.Instance.findOwnedConstructionById(defenseConstructionId);
		
		if(cons != null){
			string consName	= cons.constructionName;
			CharacterSimpleData[] cSimpleData	= cons.items;
			StartCoroutine(loadCharactersToPanel(cSimpleData.Length, cSimpleData, theBuilder));
		}
	}
	
	/// <summary>
	/// All items are built before the single yield. A car entry replaces the car; other entries are
	/// placed as faces at their stored position and rotation.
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
	/// <summary>
	/// Activating only turns the containers on; the caller activates the panel object itself first,
	/// as the choose panel does.
	/// </summary>
	public void setPanelActive(bool active){
		
		if(!active){
			gameObject.SetActive(false);
			carContainer1.SetActive(false);
			carContainer2.SetActive(false);
		} else {
			carContainer1.SetActive(true);
			carContainer2.SetActive(true);
		}
	}
	
	/// <summary>
	/// The save starts before the panel hides, and it is skipped when nothing changed.
	/// </summary>
	private void quitPanel() {
		if(hasChangeDefenseTeam){
			makeLoadingDialog();
			Singleton<OwnedItem>.Instance.updateToDb(this);
		}
		
		islandGM.hasDialog	= false;
		setPanelActive(false);
	}
	#region BasicButton.OnTouchListener Methods

	public void onTouchUp(GameObject button, int buttonId) {
		switch (buttonId){
			// Both slot buttons mark the team as changed as soon as the choose panel opens, even
			// if no construction is then picked.
			case 3201 : //construction 1 change construction team
				islandGM.openChooseContructionPanel(false, true);
				setPanelActive(false);
				chooseConsPanel.defenseConstructionNumber	= 1;
				
				hasChangeDefenseTeam	= true;
				break;
			case 3202 : //construction 2 change construction team
				islandGM.openChooseContructionPanel(false, true);
				setPanelActive(false);
				chooseConsPanel.defenseConstructionNumber	= 2;
				hasChangeDefenseTeam	= true;
				break;
			// Only slot 2 can be cleared here; -1 is stored to mark it empty.
			case 3203 : // consctruction 2, remove team
				Singleton<OwnedItem>.Instance.defendConstruction2Id	= -1;
				refreshDefenseConstruction(2);
				hasChangeDefenseTeam	= true;
				break;
			case 3204 : // finish, close <-------
				quitPanel();
				break;
			// Taps on the static panel are absorbed here; the audio call below still runs.
			case 3205: // dummy panel / static panel, block the close button
				
				break;
		}
		Singleton<LoadAudio>.Instance.load();
	}
	
	public void onTouchDown(GameObject button, int buttonId){}

	#endregion
	
	private void makeLoadingDialog(){
		GameObject obj           = (GameObject)Resources.Load("GUI/Toast Loading");
		loadingDialog            = (GameObject)Instantiate(obj);
		ToastLoading loading     = loadingDialog.GetComponent<ToastLoading>();
		loading.loadingMsg       = LocalizationText.GetText("updating server...");
	}
	private void destroyLoadingDialog(){
		// destroy progress dialog
		if(loadingDialog != null){
			Destroy(this.loadingDialog);
			this.loadingDialog = null;
		}
	}
	
	/// <summary>
	/// On failure, both dialogs have a single button. The no-internet one retries through
	/// onDialogButtonClicked; the other only closes. The loading toast is removed in every case.
	/// </summary>
	public void onResult (bool success, System.Exception ex, int appErrorCode)	{
		if (success) {
			this.hasChangeDefenseTeam = false;
		} else {
			if(appErrorCode == 0){
				GameObject obj = (GameObject) Resources.Load("GUI/BasicDialog");
				GameObject gui = (GameObject) Instantiate(obj, Vector3.zero, Quaternion.identity);
				BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
				BasicDialog.dialogId = DIALOG_ID_INTERNET_ERROR;

				BasicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), this);
			}else {
				SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" +ex.Message+ " appErrorCode: "+appErrorCode+" acctId: "+Singleton<BasicInfo>.Instance.acctId);
				
				string messageReport = ex.Message + " " + appErrorCode;
                
				GameObject obj = (GameObject) Resources.Load("GUI/BasicDialog");
				GameObject gui = (GameObject) Instantiate(obj, Vector3.zero, Quaternion.identity);
				BasicDialog BasicDialog = gui.GetComponent<BasicDialog>();
				BasicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;

				BasicDialog.startSingleButtonDialogWithText(messageReport, this);
			}
		}
		destroyLoadingDialog();
	}
	
	#region BasicDialog.OnClickListener Methods

	/// <summary>
	/// A retry opens a new loading toast before resending, since onResult destroyed the previous
	/// one.
	/// </summary>
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog) {
		switch (dialogId) {
		case DIALOG_ID_INTERNET_ERROR: //retry update
			makeLoadingDialog();
			Singleton<OwnedItem>.Instance.updateToDb(this);
			Destroy(dialog);
			break;
		case DIALOG_ID_CLOSE_DIALOG:
			Destroy(dialog);
			break;
		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog) {}
	#endregion
}
