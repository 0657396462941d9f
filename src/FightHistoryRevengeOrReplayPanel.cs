/*
 * Two-choice pop-up for a fight-history record, with localized Revenge and Replay buttons and a
 * close button. Each button calls the delegate its opener assigned, if any, and then closes the
 * pop-up. Revenge only destroys the pop-up, while replay and close also clear IslandGM's
 * hasDialog. After any touch-up, LoadAudio's load is called.
 */
using UnityEngine;

public class FightHistoryRevengeOrReplayPanel : MonoBehaviour, BasicButton.OnTouchListener {
	
	public BasicButton btnRevenge;
	public BasicButton btnReplay;
	public BasicButton btnX;
	public GUIText textRevenge;
	public GUIText textReplay;
	
	public BtnRevengeDelegate btnRevengeDelegate;
	public BtnReplayDelegate btnReplayDelegate;
	public BtnQuitDelegate btnQuitDelegate;
	
	ClickDialogOutside clickDialogOutside;
	
	void Awake () {
		textRevenge.text = LocalizationText.GetText("Revenge");
		textReplay.text = LocalizationText.GetText("Replay");
	}
	
	void Start () {
		btnRevenge.listener = this;
		btnReplay.listener = this;
		btnX.listener = this;
	}
	
	public void onTouchUp (GameObject button, int buttonId) {
		switch (buttonId) {
		// The ids 5521, 5522 and -5521 must match the ids the three BasicButtons report.
		case 5521:
			if (btnRevengeDelegate != null) {
				btnRevengeDelegate ();
			}
			Destroy(gameObject);
			break;
		case 5522:
			if (btnReplayDelegate != null) {
				btnReplayDelegate ();
			}
			quit ();
			break;
		case -5521:
			if (btnQuitDelegate != null) {
				btnQuitDelegate ();
			}
			quit ();
			break;
		}
		Singleton<LoadAudio>.Instance.load ();
	}
	
	public void onTouchDown (GameObject button, int buttonId) {
	}
	
	/// <summary>
	/// Expects an IslandGM in the scene, since it clears hasDialog before the destroy.
	/// </summary>
	void quit () {
		
		IslandGM islandGM = FindObjectOfType (typeof (IslandGM)) as IslandGM;
		islandGM.hasDialog = false;
		
		Destroy (gameObject);
	}
}
