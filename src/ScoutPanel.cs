/*
 * Shows a set of constructions one page at a time. displayConstruction draws the chosen
 * construction's car and characters with the attached ConstructionBuilder and passes its items to
 * the detail panel's health bars, while refreshPageGUI updates the arrows and the page label.
 * setConstructions resets to page 0 and updates the arrows and label but does not draw. The arrow
 * buttons move the page within range and redraw, and X clears IslandGM's dialog flag and destroys
 * the panel.
 */
using UnityEngine;
using System.Collections;

public class ScoutPanel : MonoBehaviour, BasicButton.OnTouchListener
{
	private const int BTN_LEFT_ID = 1001;
	private const int BTN_RIGHT_ID = 1002;
	private const int BTN_X_ID = 1003;

	public BasicButton btnLeft;
	public BasicButton btnRight;
	public BasicButton btnX;
	public GUIText pageText;
	public Transform carContainer;

	private Construction[] constructions;
	private int currentPage;

	private ConstructionBuilder cBuilder;

	//sorting layer
	public int bgSortingLayer = 10;

	void Start()
	{
		btnLeft.listener = this;
		btnRight.listener = this;
		btnX.listener = this;
	}

	public void setConstructions(Construction[] constructions)
	{
		this.constructions = constructions;
		currentPage = 0;

		refreshPageGUI();
	}

	public void displayConstruction (int page) {

		// Rebinds the builder to the car container and clears it, so the previous page's pieces
		// are removed.
		cBuilder = GetComponent<ConstructionBuilder>();
		cBuilder.startWithCarContainer(carContainer.gameObject);
		cBuilder.cleanAll();

		CharacterSimpleData[] simpleDataToDisp = constructions[page].items;
		
		StartCoroutine (loadCharactersToPanel (simpleDataToDisp.Length,simpleDataToDisp, cBuilder));
		
		
		//顯示構裝裡角色的血條
		TroopDetailPanel tDetailPanel = transform.Find ("detail Panel").GetComponent<TroopDetailPanel>();
		tDetailPanel.setData(simpleDataToDisp);

		
	}

	/// <summary>
	/// Creates every piece before its single yield, so the page is complete in the frame where
	/// StartCoroutine is called.
	/// </summary>
	IEnumerator loadCharactersToPanel(int length, CharacterSimpleData[] cSimpleData, ConstructionBuilder theBuilder) {
		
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

	private void refreshPageGUI()
	{
		if(currentPage == 0){
			btnLeft.gameObject.SetActive(false);
		}else{
			btnLeft.gameObject.SetActive(true);
		}

		// With one construction both arrows are hidden and the label reads 1/1; on page 2 of 3
		// both arrows show and it reads 2/3.
		if(currentPage == constructions.Length - 1) {
			btnRight.gameObject.SetActive(false);
		}else {
			btnRight.gameObject.SetActive(true);
		}

		string pageStr = (currentPage+1) + "/" + constructions.Length;
		pageText.text = pageStr;
	}

	private void quit()
	{
		IslandGM islandGM = GameObject.FindObjectOfType<IslandGM> ();
		islandGM.hasDialog = false;

		GameObject.Destroy (gameObject);
	}

// BasicButton.OnTouchListener
	public void onTouchUp (GameObject button, int buttonId) {
		Singleton<LoadAudio>.Instance.load ();
		switch (buttonId) {
		case BTN_LEFT_ID:
			// These checks keep currentPage inside the constructions array even if an arrow is
			// pressed at either end.
			if(currentPage > 0) {
			currentPage--;
			displayConstruction(currentPage);
			refreshPageGUI();
			}
			break;
		case BTN_RIGHT_ID:
			if(currentPage < constructions.Length-1) {
			currentPage++;
			displayConstruction(currentPage);
			refreshPageGUI();
			}
			break;
		case BTN_X_ID:
			quit();
			break;
		default:
			break;
		}
	}

	public void onTouchDown (GameObject button, int buttonId) {
	}
}
