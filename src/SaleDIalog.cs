/*
 * Shows a localized sale offer with a gem amount, a countdown taken from SaleHandler, and buy and
 * dismiss buttons. The countdown updates once per second until SaleHandler reports no running
 * sale. Both buttons destroy the dialog and clear IslandGM's dialog flag, and buy also calls
 * IslandGM.onBarClicked(0).
 */
using UnityEngine;
using System.Collections;

public class SaleDIalog : MonoBehaviour, BasicButton.OnTouchListener
{
	public GUIText title;
	public GUIText limitedTime;
	public GUIText slogan1;
	public GUIText slogan2;
	public GUIText priceNow;
	public GUIText priceNowShadow;
	public GUIText oldPrice;
	public GUIText gemAmt;
	public GUIText gemAmtShadow;
	public GUIText txtBuy;
	public GUIText txtCancel;
	public BasicButton[] basicBtns;

	private SaleHandler saleHandler;
	private int gemGotten = 660;

	void Start()
	{
		title.text = LocalizationText.GetText ("sale dialog title");
		slogan1.text = LocalizationText.GetText("sale dialog slogan1");
		slogan2.text = LocalizationText.GetText("sale dialog slogan2");
		priceNow.text = LocalizationText.GetText("sale dialog new price");
		priceNowShadow.text = priceNow.text;
		oldPrice.text = "(" + LocalizationText.GetText("sale dialog old price") + "$19.99)";
		gemAmt.text = gemGotten + " " + LocalizationText.GetText("GEMS");
		gemAmtShadow.text = gemAmt.text;

		txtBuy.text = LocalizationText.GetText("sale dialog buy");
		txtCancel.text = LocalizationText.GetText("sale dialog miss");

		foreach (BasicButton button in basicBtns)
		{
			button.listener = this;
		}

		// The handler is created before the countdown starts, since setTimeLimitGUI reads it
		// straight away.
		saleHandler = new SaleHandler();

		StartCoroutine(setTimeLimitGUI());
	}

	IEnumerator setTimeLimitGUI()
	{
		// Each pass formats the seconds left as mm:ss, so 605 seconds shows as 10:05, then waits a
		// second and starts a fresh coroutine. When getSaleTimeLeft returns -1, the chain ends and
		// the label keeps its last text.
		int timeLeftSec = saleHandler.getSaleTimeLeft();

		if(timeLeftSec != -1) {
			int min = timeLeftSec/60;
			int sec = timeLeftSec%60;
			limitedTime.text = LocalizationText.GetText("sale dialog limited time") + min.ToString("00") + ":" + sec.ToString("00");	

			yield return new WaitForSeconds(1);
			StartCoroutine(setTimeLimitGUI());
		}

		yield return false;
	}

//-------------------------------------------------------------------
//	BasicButton.OnTouchListener
//-------------------------------------------------------------------
	public void onTouchUp (GameObject button, int buttonId) {
		switch (buttonId) {
			//go to buy
		case 301:
			quitPanel();
			// Looks up IslandGM on the object named _GM; quitPanel has already cleared the dialog
			// flag.
			IslandGM islandGM = GameObject.Find("_GM").GetComponent<IslandGM>();
			islandGM.onBarClicked(0);
			break;
			//miss it		
		case 302:
			quitPanel();
			break;
			
		}
		// The sound plays for every button id, including ids not in the switch.
		Singleton<LoadAudio>.Instance.load ();
	}

	public void onTouchDown (GameObject button, int buttonId) {
	}
	
	
	private void quitPanel () 
	{
		IslandGM islandGM = GameObject.FindObjectOfType<IslandGM> ();
		islandGM.hasDialog = false;
		
		GameObject.Destroy (gameObject);
	}
}
