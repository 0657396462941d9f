/*
 * Lets the player fill three spell slots before a battle. Start loads the slots from PlayerPrefs,
 * falling back to ids 1, 2 and 3. Pressing a slot marks it as the target. Releasing a spell button
 * either pulses the slot already holding that spell or writes the spell into the target slot.
 * After each change the slot icons and the masks over chosen spell buttons are redrawn. The tick
 * button saves the slots and hands them to the battle scene; the X button hides the panel.
 */
using UnityEngine;
using System.Collections;

public class ChooseAbilityPanel : MonoBehaviour,BasicButton.OnTouchListener
{
	/// <summary>
	/// PlayerPrefs keys holding ability ids; PlayerPrefs.GetInt returns 0 for a missing key, which
	/// Start treats as unset.
	/// </summary>
	private const string PREF_SELECTED_SPELL1 = "pref selected spell1";
	private const string PREF_SELECTED_SPELL2 = "pref selected spell2";
	private const string PREF_SELECTED_SPELL3 = "pref selected spell3";

	/// <summary>
	/// Ability ids; showDisableMask maps id n to disableButtonMasks[n - 1].
	/// </summary>
	private const int ABILITY_METEOR_SHOWER = 1;
	private const int ABILITY_SNOW_BLOWING = 2;
	private const int ABILITY_CUPID = 3;
	private const int ABILITY_GOLD_FISH = 4;
	private const int ABILITY_GOLDEN_WALL = 5;
	private const int ABILITY_HEAL_CORE = 6;

	private const int BUTTON_SELECTED_SPELL_1 = 121;
	private const int BUTTON_SELECTED_SPELL_2 = 122;
	private const int BUTTON_SELECTED_SPELL_3 = 123;
	private const int BUTTON_SPELL_1 = 131;
	private const int BUTTON_SPELL_2 = 132;
	private const int BUTTON_SPELL_3 = 133;
	private const int BUTTON_SPELL_4 = 134;
	private const int BUTTON_SPELL_5 = 135;
	private const int BUTTON_SPELL_X = 141;
	private const int BUTTON_SPELL_TICK = 142;

	public SpriteRenderer selected1Bg;
	public SpriteRenderer selected1;

	public SpriteRenderer selected2Bg;
	public SpriteRenderer selected2;

	public SpriteRenderer selected3Bg;
	public SpriteRenderer selected3;

	public BasicButton btnSpell1;
	public BasicButton btnSpell2;
	public BasicButton btnSpell3;
	public BasicButton btnSpell4;
	public BasicButton btnSpell5;
	public BasicButton btnX;
	public BasicButton btnTick;

	/// <summary>
	/// Indexed by ability id minus one, so it needs an entry for every id that can sit in a slot,
	/// including index 5 for ABILITY_HEAL_CORE.
	/// </summary>
	public GameObject[] disableButtonMasks;
	
	public GUIText titleText;
	
	public GUIText descriptionText;
	
	/// <summary>
	/// Three ability ids in slot order; saved to PlayerPrefs and passed to the battle scene as they
	/// are.
	/// </summary>
	private int[] selectedSpells;
	
	/// <summary>
	/// The slot, 0 to 2, that a newly chosen spell replaces; it starts at 0 until a slot is
	/// pressed.
	/// </summary>
	private int currentHighlightedSpellIndex;
	
	void Awake(){
		
		titleText.text = LocalizationText.GetText ("Choose Spells");
		
	}

	void Start ()
	{
		// Every child BasicButton reports to this panel, which tells them apart only by buttonId.
		BasicButton[] buttons = gameObject.GetComponentsInChildren<BasicButton> ();
		foreach (BasicButton button in buttons)
			button.listener = this;

		selectedSpells = new int[3];
		selectedSpells [0] = PlayerPrefs.GetInt (PREF_SELECTED_SPELL1);
		selectedSpells [1] = PlayerPrefs.GetInt (PREF_SELECTED_SPELL2);
		selectedSpells [2] = PlayerPrefs.GetInt (PREF_SELECTED_SPELL3);

		// One unset slot resets all three: saved ids {4, 0, 5} become {1, 2, 3}.
		if (selectedSpells [0] == 0 || selectedSpells [1] == 0 || selectedSpells [2] == 0) {
			selectedSpells [0] = ABILITY_METEOR_SHOWER;
			selectedSpells [1] = ABILITY_SNOW_BLOWING;
			selectedSpells [2] = ABILITY_CUPID;
		}
		refreshSelectedSpellIcons ();
		refreshDisableButtonMask ();
		
		changeDescription (ABILITY_METEOR_SHOWER);
	}
	
	private void refreshSelectedSpellBgs ()
	{
		
		selected1Bg.color = Color.clear;
		selected2Bg.color = Color.clear;
		selected3Bg.color = Color.clear;
		
		switch (currentHighlightedSpellIndex) {
			case 0:
				selected1Bg.color = Color.white;
				break;
			case 1:
				selected2Bg.color = Color.white;
				break;
			case 2:
				selected3Bg.color = Color.white;
				break;
		}
	}
	
	private void refreshSelectedSpellIcons ()
	{
		SpellGUI spellGUI = new SpellGUI ();
		selected1.sprite = (Sprite)Resources.Load (spellGUI.getAbilityButtonActive(selectedSpells [0]), typeof(Sprite));
		selected2.sprite = (Sprite)Resources.Load (spellGUI.getAbilityButtonActive(selectedSpells [1]), typeof(Sprite));
		selected3.sprite = (Sprite)Resources.Load (spellGUI.getAbilityButtonActive(selectedSpells [2]), typeof(Sprite));
	}

	/// <summary>
	/// Hides all masks first so masks of replaced spells go away, then shows one per chosen spell.
	/// </summary>
	private void refreshDisableButtonMask(){
		foreach (GameObject go in disableButtonMasks) {
			go.SetActive (false);
		}
		showDisableMask (selectedSpells [0]);
		showDisableMask (selectedSpells [1]);
		showDisableMask (selectedSpells [2]);
	}

	private void showDisableMask(int abilityType){
		switch(abilityType){
		case ABILITY_METEOR_SHOWER:
			disableButtonMasks[0].SetActive(true);
			break;
		case ABILITY_SNOW_BLOWING:
			disableButtonMasks[1].SetActive(true);
			break;
		case ABILITY_CUPID:
			disableButtonMasks[2].SetActive(true);
			break;
		case ABILITY_GOLD_FISH:
			disableButtonMasks[3].SetActive(true);
			break;
		case ABILITY_GOLDEN_WALL:
			disableButtonMasks[4].SetActive(true);
			break;
		case ABILITY_HEAL_CORE:
			disableButtonMasks[5].SetActive(true);
			break;
		}
	}
	
	private int isSpellSelected (int abilityType)
	{
		int placeFound = -1;
		
		for (int i=0; i<selectedSpells.Length; i++) {
			if (selectedSpells [i] == abilityType) {
				placeFound = i;
				break;
			}
		}
		
		return placeFound;
	}
	
	private void zoomSelectedSpellBg (int index)
	{
		switch (index) {
			case 0:
				zoomAnimate (selected1Bg.transform);
				break;
			case 1:
				zoomAnimate (selected2Bg.transform);
				break;
			case 2:
				zoomAnimate (selected3Bg.transform);
				break;
		}
	}
	
	/// <summary>
	/// Snaps the scale to 1.7 and lets decreaseScale shrink it back to about 1.2.
	/// </summary>
	private void zoomAnimate (Transform tt)
	{
		float toScale = 1.2f;
		tt.localScale = new Vector3 (1.7f, 1.7f, 1);
		StartCoroutine (decreaseScale (tt, tt.localScale.x, toScale));
	}
	
	/// <summary>
	/// Each call waits 0.02 seconds, takes 0.1 off the scale, and starts another coroutine while
	/// the scale is still above toScale. So 1.7 falls through 1.6, 1.5, 1.4 and 1.3 to about 1.2 in
	/// roughly 0.1 seconds; z is left as it was.
	/// </summary>
	private IEnumerator decreaseScale (Transform tt, float currentScale, float toScale)
	{
		yield return new WaitForSeconds (0.02f);
		currentScale = currentScale - 0.1f;
		tt.localScale = new Vector3 (currentScale, currentScale, tt.localScale.z);
		if(currentScale > toScale){
			StartCoroutine(decreaseScale(tt, currentScale, toScale));
		}
	}
	
	/// <summary>
	/// Saves the slots before leaving so the next Start loads them. It needs a scene object named
	/// "_Pass Data To Battle Scene" with BattleSceneGetData; otherwise Find returns null and the
	/// next line throws.
	/// </summary>
	private void startBattle ()
	{
		PlayerPrefs.SetInt (PREF_SELECTED_SPELL1, selectedSpells [0]);
		PlayerPrefs.SetInt (PREF_SELECTED_SPELL2, selectedSpells [1]);
		PlayerPrefs.SetInt (PREF_SELECTED_SPELL3, selectedSpells [2]);

		GameObject go = GameObject.Find("_Pass Data To Battle Scene");
		BattleSceneGetData bgd = go.GetComponent <BattleSceneGetData>();
		// The array itself is handed over, not a copy, so later writes to selectedSpells show up
		// in abilityIds.
		bgd.abilityIds = selectedSpells;
		Application.LoadLevelAsync ("BattleScene");
	}
	
	private void changeDescription(int abilityType){
		AbilityData abilityData = new AbilityData();
		switch(abilityType){
		case ABILITY_METEOR_SHOWER: descriptionText.text = abilityData.getDescription(ABILITY_METEOR_SHOWER);
			break;
		case ABILITY_SNOW_BLOWING: descriptionText.text = abilityData.getDescription(ABILITY_SNOW_BLOWING);
			break;
		case ABILITY_CUPID: descriptionText.text = abilityData.getDescription(ABILITY_CUPID);
			break;
		case ABILITY_GOLD_FISH: descriptionText.text = abilityData.getDescription(ABILITY_GOLD_FISH);
			break;
		case ABILITY_GOLDEN_WALL: descriptionText.text = abilityData.getDescription(ABILITY_GOLDEN_WALL);
			break;
		case ABILITY_HEAL_CORE: descriptionText.text = abilityData.getDescription(ABILITY_HEAL_CORE);
			break;
		}
	}
	
	#region implemented abstract members of BasicButton

	/// <summary>
	/// Spell cases share a pattern: show the description, then either pulse the slot already
	/// holding the spell, or write it into the highlighted slot and redraw. The early return for an
	/// already chosen spell skips the audio call at the end.
	/// </summary>
	public void onTouchUp (GameObject button,int buttonId)
	{
		switch(buttonId){
		case BUTTON_SPELL_1:
			changeDescription(ABILITY_METEOR_SHOWER);
			int placeFound1 = isSpellSelected (ABILITY_METEOR_SHOWER);
			if (placeFound1 != -1) {
				zoomSelectedSpellBg (placeFound1);
				return;
			} else {
				// Replaces whatever the highlighted slot held: slots {1, 2, 3} with slot 1
				// highlighted and spell 4 chosen become {1, 4, 3}.
				selectedSpells [currentHighlightedSpellIndex] = ABILITY_METEOR_SHOWER;
				refreshSelectedSpellIcons ();
				refreshDisableButtonMask();
			}
			break;
		case BUTTON_SPELL_2:

			changeDescription(ABILITY_SNOW_BLOWING);
			int placeFound2 = isSpellSelected (ABILITY_SNOW_BLOWING);
			if (placeFound2 != -1) {
				zoomSelectedSpellBg (placeFound2);
				return;
			} else {
				selectedSpells [currentHighlightedSpellIndex] = ABILITY_SNOW_BLOWING;
				refreshSelectedSpellIcons ();
				refreshDisableButtonMask();
			}
			break;
		case BUTTON_SPELL_3:
			changeDescription(ABILITY_CUPID);
			int placeFound3 = isSpellSelected (ABILITY_CUPID);
			if (placeFound3 != -1) {
				zoomSelectedSpellBg (placeFound3);
				return;
			} else {
				selectedSpells [currentHighlightedSpellIndex] = ABILITY_CUPID;
				refreshSelectedSpellIcons ();
				refreshDisableButtonMask();
			}
			break;
		case BUTTON_SPELL_4:
			changeDescription(ABILITY_GOLD_FISH);
			int placeFound4 = isSpellSelected (ABILITY_GOLD_FISH);
			if (placeFound4 != -1) {
				zoomSelectedSpellBg (placeFound4);
				return;
			} else {
				selectedSpells [currentHighlightedSpellIndex] = ABILITY_GOLD_FISH;
				refreshSelectedSpellIcons ();
				refreshDisableButtonMask();
			}
			break;
		case BUTTON_SPELL_5:
			changeDescription(ABILITY_GOLDEN_WALL);
			int placeFound5 = isSpellSelected (ABILITY_GOLDEN_WALL);
			if (placeFound5 != -1) {
				zoomSelectedSpellBg (placeFound5);
				return;
			} else {
				selectedSpells [currentHighlightedSpellIndex] = ABILITY_GOLDEN_WALL;
				refreshSelectedSpellIcons ();
				refreshDisableButtonMask();
			}
			break;

		case BUTTON_SPELL_X:
			// X hides the panel and clears IslandGM.hasDialog; it needs an IslandGM in the scene.
			gameObject.SetActive (false);
			IslandGM islandGM = (IslandGM)FindObjectOfType (typeof(IslandGM));
			islandGM.hasDialog = false;
			break;
		case BUTTON_SPELL_TICK:
			startBattle ();
			break;
		}
		//Play audio
		Singleton<LoadAudio>.Instance.load();
	}

	/// <summary>
	/// Slots react on press and spells on release; pressing a slot highlights it and shows the
	/// description of the spell it holds.
	/// </summary>
	public void onTouchDown (GameObject button,int buttonId)
	{
		switch(buttonId){
		case BUTTON_SELECTED_SPELL_1: 
			currentHighlightedSpellIndex = 0;
			refreshSelectedSpellBgs ();
			changeDescription(selectedSpells[0]);
			break;
		case BUTTON_SELECTED_SPELL_2: 
			currentHighlightedSpellIndex = 1;
			refreshSelectedSpellBgs ();
			changeDescription(selectedSpells[1]);
			break;
		case BUTTON_SELECTED_SPELL_3:
			currentHighlightedSpellIndex = 2;
			refreshSelectedSpellBgs ();
			changeDescription(selectedSpells[2]);
			break;
		}
	}
	#endregion
}
