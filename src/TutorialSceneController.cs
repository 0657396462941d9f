/*
 * Runs scripted tutorials. Each step disables every BasicButton except the target, moves a finger
 * marker onto it, and polls BasicButton.GlobalTappedButtonId until the expected id appears. One
 * instance survives scene loads so a tutorial can span scenes. Each start method runs its tutorial
 * only at low levels and otherwise just records it as shown in PlayerPrefs. A finished tutorial
 * records itself, restores the static flags it set, and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class TutorialSceneController : MonoBehaviour {
		
		/// <summary>
		/// PlayerPrefs keys, set to 1 once a tutorial is finished or skipped.
		/// </summary>
		public const string PLAYER_PREF_BUILD_AND_START_BATTLE_TUTORIAL_SHOWED = "start battle tutorial showed";
		public const string PLAYER_PREF_BATTLE_TUTORIAL_SHOWED = "battle tutorial showed";
		public const string PLAYER_PREF_START_PVP_TUTORIAL_SHOWED = "start pvp tutorial showed";
		
		public const string PLAYER_PREF_SET_DEF_CONS_TUTORIAL_SHOWED = "set def cons tutorial showed";
		
		public GameObject fingerRef;
		public GameObject speakerRef;
		
		/// <summary>
		/// Poll interval for the waits on tapped button id and scene name; it is also used as a
		/// short pause after some taps.
		/// </summary>
		private float CHECK_BUTTON_CLICKED_LOOP_TIME = 0.2f;
		/// <summary>
		/// Wait after a tap before the buttons of the newly shown panel are searched.
		/// </summary>
		private float NEW_PANEL_BUFFER_TIME = 0.3f;
		private float NEW_SCENE_BUFFER_TIME = 1.0f;
		
		
		// Use this for initialization
		
		void Awake () {
				// The object survives scene changes; when another instance is already present,
				// this new copy destroys its object, leaving a single controller.
				DontDestroyOnLoad(this);
		
				if (FindObjectsOfType(GetType()).Length > 1)
				{
						Destroy(gameObject);
				}
		}
		
		void Start () {
				
		}
		
		/// <summary>
		/// Only level 1 or below gets the tutorial; higher levels skip it and just record it as
		/// shown.
		/// </summary>
		public void startBuildAndStartBattleTutorial() {
				if (Singleton<BasicInfo>.Instance.level <= 1) {
						StartCoroutine(buildAndStartBattleTutorial());
				} else {
						PlayerPrefs.SetInt(PLAYER_PREF_BUILD_AND_START_BATTLE_TUTORIAL_SHOWED, 1);
				}
		}
		
		/// <summary>
		/// Same gate as above with a cutoff of level 3; startPvPBattleTutorial uses the same
		/// cutoff.
		/// </summary>
		public void startPickDefenseConstructionTutorial() {
				if (Singleton<BasicInfo>.Instance.level <= 3) {
						StartCoroutine(pickDefenseConstructionTutorial());
				} else {
						PlayerPrefs.SetInt(PLAYER_PREF_SET_DEF_CONS_TUTORIAL_SHOWED, 1);
				}
		}
		
		public void startPvPBattleTutorial() {
				if (Singleton<BasicInfo>.Instance.level <= 3) {
						StartCoroutine(PvPBattleTutorial());
				} else {
						PlayerPrefs.SetInt(PLAYER_PREF_START_PVP_TUTORIAL_SHOWED, 1);
				}
		}
		
		/// <summary>
		/// Steps through a fixed chain of taps across panels and scenes. Each step expects its
		/// named panel or scene object to exist at that moment.
		/// </summary>
		IEnumerator buildAndStartBattleTutorial () {
				// These static flags stay set for the whole sequence and are reset at its end.
				GameEnterAndQuit.stopRestartWhenPause = true;
				ClickDialogOutside.disabled = true;
				// Parented to this controller, the finger persists across scenes with it.
				GameObject finger = Instantiate(fingerRef) as GameObject;
				finger.transform.parent = transform;
				BasicButton [] allButtons = FindObjectsOfType<BasicButton>();
				// Disable every button first, then re-enable only the first one with id 0 and
				// point at it.
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				foreach (BasicButton bb in allButtons) {
						if (bb.id == 0) {
								bb.enabled = true;
								finger.transform.position = bb.transform.position;
								break;
						}
				}
				
				// If the last tapped id is already 0, this wait is skipped at once.
				while (BasicButton.GlobalTappedButtonId != 0) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
						
				yield return new WaitForSeconds(NEW_PANEL_BUFFER_TIME);
				allButtons = FindObjectsOfType<BasicButton>();
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				Transform btnAttackTransform = 
						GameObject.Find("FightPointOption(Clone)").transform.Find("btn attack");
				btnAttackTransform.GetComponent<BasicButton>().enabled = true;
				// The finger sits one unit to the right of the attack button.
				finger.transform.position = new Vector3(btnAttackTransform.position.x + 1.0f, btnAttackTransform.position.y, btnAttackTransform.position.z);
				btnAttackTransform = null;
				
				while (BasicButton.GlobalTappedButtonId != 21) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				yield return new WaitForSeconds(NEW_PANEL_BUFFER_TIME);
				allButtons = FindObjectsOfType<BasicButton>();
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				Transform btnAddTransform =
						GameObject.Find("Choose Construction Panel").transform.Find("btn plus");
				btnAddTransform.GetComponent<BasicButton>().enabled = true;
				finger.transform.position = btnAddTransform.position;
				btnAddTransform = null;
				
				// This step waits for the ConstructionGUI scene to be loaded, not for a button id.
				while (Application.loadedLevelName != "ConstructionGUI") {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				// ConstructionGUI is switched to tutorial mode and runs its own steps, while the
				// finger moves to the viewport's top-right corner.
				ConstructionGUI consGUI = FindObjectOfType<ConstructionGUI> ();
				consGUI.isTutorialMode = true;
				consGUI.tutorialStart();
				finger.transform.position = 
						Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 1.0f));
				
				// The sequence resumes once IslandScene is the loaded level; buttons there are
				// looked up afresh.
				while (Application.loadedLevelName != "IslandScene") {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				allButtons = FindObjectsOfType<BasicButton>();
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				
				Transform btn1stTeamTransform = 
						GameObject.Find("Choose Construction Panel").transform.Find("bg").Find("panel1");
				btn1stTeamTransform.GetComponent<BasicButton>().enabled = true;
				finger.transform.position = btn1stTeamTransform.position ;
				btn1stTeamTransform = null;
				
				while (BasicButton.GlobalTappedButtonId != 101) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				// This pause uses the poll interval rather than the panel buffer.
				yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				allButtons = FindObjectsOfType<BasicButton>();
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				
				Transform btnUseCarTransform = 
						GameObject.Find("Choose Construction Panel").transform.Find("btn  car use");
				btnUseCarTransform.GetComponent<BasicButton>().enabled = true;
				finger.transform.position = btnUseCarTransform.position;
				btnUseCarTransform = null;
				
				while (BasicButton.GlobalTappedButtonId != 4) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				allButtons = FindObjectsOfType<BasicButton>();
				foreach (BasicButton bb in allButtons) {
						bb.enabled = false;
				}
				
				Transform btnTick = 
						GameObject.Find("ChooseAbilityPanel").transform.Find("button tick");
				btnTick.GetComponent<BasicButton>().enabled = true;
				finger.transform.position = btnTick.position;
				btnTick = null;
				
				while (BasicButton.GlobalTappedButtonId != 142) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				
				yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				
				// Destroy takes effect at the end of the frame, so the PlayerPrefs write and flag
				// reset below still run.
				ClickDialogOutside.disabled = false;
				Destroy(finger);
				Destroy(gameObject);
				PlayerPrefs.SetInt(PLAYER_PREF_BUILD_AND_START_BATTLE_TUTORIAL_SHOWED, 1);
				GameEnterAndQuit.stopRestartWhenPause = false;
		}
		
		/// <summary>
		/// Shows a speaker with a localized message and waits for any tap. It records the current
		/// tapped id and polls until that id changes, so tapping the same id again does not end it.
		/// </summary>
		IEnumerator pickDefenseConstructionTutorial () {
				ClickDialogOutside.disabled = true;
				GameObject speakerInstance = Instantiate(speakerRef) as GameObject;
				TutorialSpeaker tutorialSpeaker = speakerInstance.GetComponent<TutorialSpeaker>();
				tutorialSpeaker.message = LocalizationText.GetText("def cons tutorial 1");
				int currentBtnId = BasicButton.GlobalTappedButtonId;
				while (BasicButton.GlobalTappedButtonId == currentBtnId) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
				Destroy(speakerInstance);
				ClickDialogOutside.disabled = false;
				Destroy(gameObject);
				PlayerPrefs.SetInt(PLAYER_PREF_SET_DEF_CONS_TUTORIAL_SHOWED, 1);
		}
		
		/// <summary>
		/// Shows the speaker and puts the finger on the PvP attack button, waits for tapped id 10,
		/// then cleans up like the first tutorial. Unlike that one, it does not disable the other
		/// buttons.
		/// </summary>
		IEnumerator PvPBattleTutorial () {
				GameEnterAndQuit.stopRestartWhenPause = true;
				ClickDialogOutside.disabled = true;
				GameObject finger = Instantiate(fingerRef) as GameObject;
				finger.transform.parent = transform;
				GameObject speakerInstance = Instantiate(speakerRef) as GameObject;
				TutorialSpeaker tutorialSpeaker = speakerInstance.GetComponent<TutorialSpeaker>();
				tutorialSpeaker.message = LocalizationText.GetText("pvp battle tutorial");
				
				Transform btnPvPConsTransform = GameObject.Find("GUI Button Left").transform.Find("PvpAttack-button");
				btnPvPConsTransform.GetComponent<BasicButton>().enabled = true;
				finger.transform.position = 
						new Vector3(btnPvPConsTransform.position.x, btnPvPConsTransform.position.y, btnPvPConsTransform.position.z) ;
				btnPvPConsTransform = null;
				
				while (BasicButton.GlobalTappedButtonId != 10) {
						yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				}
						
				yield return new WaitForSeconds(CHECK_BUTTON_CLICKED_LOOP_TIME);
				Destroy(speakerInstance);
		
				ClickDialogOutside.disabled = false;
				Destroy(finger);
				Destroy(gameObject);
				PlayerPrefs.SetInt(PLAYER_PREF_START_PVP_TUTORIAL_SHOWED, 1);
				GameEnterAndQuit.stopRestartWhenPause = false;
		}
}
