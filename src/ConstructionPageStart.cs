/*
 * Fills the top bar with the player's gold and gem amounts and routes top-bar taps to shop panels.
 * Start registers this object as the listener on every TopBarClick in the scene. onBarClicked
 * ignores taps while constructionGUI.hasDialog is set. Otherwise it opens the gem or gold shop at
 * 1.5 scale and sets the flag. Each shop gets setDialogToFalse as its delegate to clear the flag
 * again.
 */
using UnityEngine;

public class ConstructionPageStart : MonoBehaviour, TopBarClick.TopBarListener
{

	public GameObject buyGemPanel;
	public GameObject buyGoldPanel;
	ConstructionGUI constructionGUI;

	private void Awake ()
	{
		constructionGUI = FindObjectOfType (typeof(ConstructionGUI)) as ConstructionGUI;
	}

	private void Start ()
	{
		setTopBarValue ();
		setTopBarListener ();
	}

	public void setTopBarValue ()
	{
		UITopBarController topbar = GameObject.Find ("UI Top").GetComponent<UITopBarController> ();
		topbar.setGold (OwnedMoney.getInstance ().gold);
		topbar.setGem (OwnedMoney.getInstance ().gem);
	}

	public void setTopBarMass (int value, int total)
	{
		UITopBarController topbar = GameObject.Find ("UI Top").GetComponent<UITopBarController> ();
		topbar.setMass (value, total);
	}

	private void setTopBarListener ()
	{
		TopBarClick[] topBarClicks = FindObjectsOfType<TopBarClick> ();
		foreach (TopBarClick topBarClick in topBarClicks) {
			topBarClick.listener = this;
		}
	}

	public void onBarClicked (int barType)
	{
		if (constructionGUI.hasDialog) {
			return;
		}
		// Mass taps play no audio and match no case below, so they open nothing.
		if (barType != TopBarClick.BAR_MASS) {
			Singleton<LoadAudio>.Instance.load ();
		}
		switch (barType) {
		case TopBarClick.BAR_GEM:
			GameObject gObj = Instantiate (buyGemPanel) as GameObject;
			constructionGUI.hasDialog = true;
			Input.ResetInputAxes ();
			Soomla.Store.Example1.ShopGemPanel shopGemPanel = gObj.GetComponent<Soomla.Store.Example1.ShopGemPanel> ();
			shopGemPanel.setDialogFalseDelegate = setDialogToFalse;
			gObj.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			break;
		case TopBarClick.BAR_GOLD:
			GameObject gObjShop = Instantiate (buyGoldPanel) as GameObject;
			constructionGUI.hasDialog = true;
			Input.ResetInputAxes ();
			ShopGoldPanel shopGoldPanel = gObjShop.GetComponent<ShopGoldPanel> ();
			shopGoldPanel.setDialogFalseDelegate = setDialogToFalse;
			shopGoldPanel.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			break;
		case TopBarClick.BAR_ENERGY:
			// Energy sets the flag without opening a panel.
			constructionGUI.hasDialog = true;
			break;
		}
	}

	void setDialogToFalse ()
	{            
		constructionGUI.hasDialog = false;
	}
}
