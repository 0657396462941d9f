/*
 * A popup for one fight point that grows out of a tap position and offers Attack, Scout and
 * Cancel. popUpWithAnimation starts the opening, which Update plays one scale step per frame
 * before adding the three buttons; closing plays the steps backwards and then destroys the dialog.
 * Attack loads the fight point's constructions into the battle-scene data holder and opens the
 * construction chooser, Scout opens a scout panel, and Cancel or a click outside closes the
 * dialog. The caller must set fightPointState before any button is touched.
 */
using UnityEngine;

public class FightPointOptionDialog : MonoBehaviour, BasicButton.OnTouchListener 
{
	public Sprite btnYellow;
	public Sprite btnYellowClicked;

	public GameObject[] texts;
	
	public GUIText rewardText;
	public GUIText textAttack;
	public GUIText textScout;
	public GUIText textCancel;
	public GUIText labelRewards;

	private ClickDialogOutside clickDialogOutside;

	[HideInInspector]
	public FightPointState fightPointState;

	private Vector2 finalPoint;
	private Vector2 startingPoint;
	private bool animate;
	private float count; 
	private float maxCount;
	
	private bool closing;
	
	private float[] popupSizeBuffer;
	
	private void Awake ()
	{
		// Seven scale steps, one per animation frame; each is used both as the scale and as the
		// fraction of the way from startingPoint to finalPoint, so the last step, 1.2, leaves the
		// dialog at -0.2 times startingPoint since finalPoint is zero.
		popupSizeBuffer = new float[7];
		popupSizeBuffer[0] = 0.17040001f;
		popupSizeBuffer[1] = 0.34320003f;
		popupSizeBuffer[2] = 0.51360005f;
		popupSizeBuffer[3] = 0.6852f;
		popupSizeBuffer[4] = 0.8568f;
		popupSizeBuffer[5] = 1.0285201f;
		popupSizeBuffer[6] = 1.2f;
		
		clickDialogOutside = GetComponent<ClickDialogOutside>();
		// A click outside the dialog runs closeDialog, the same path Cancel takes.
		clickDialogOutside.clickDialogOutsideDelegate = closeDialog;

		textAttack.text = LocalizationText.GetText("Attack");
		textScout.text = LocalizationText.GetText("Scout");
		textCancel.text = LocalizationText.GetText("Cancel");
		labelRewards.text = LocalizationText.GetText("Rewards") + ":";
	}
	
	public void popUpWithAnimation(Vector2 startPoint)
	{
		startingPoint = startPoint;
		finalPoint = Vector2.zero;
		animate = true;
		
		// count starts at 1 so the first frame reads popupSizeBuffer[0]; Update shows all seven
		// steps and stops once count passes 7.
		count = 1;
		maxCount = 7;
		
		// Text stays hidden while the dialog scales and is shown again when the opening finishes.
		setTextActive(false);
		
		// hide the dialog first...
		transform.localScale = new Vector3(0, 0, 1);
	}

	public void setRewardAmount(int amt)
	{
		rewardText.text = "" + amt;
	}

	/// <summary>
	/// Closing counts down from 7 and destroys the dialog when count reaches 1, so it shows six
	/// frames and skips the smallest scale. An opening still running stops.
	/// </summary>
	private void closeWithAnimation () 
	{
		closing = true;
		animate = false;
		
		maxCount = 7;
		count = maxCount;
		
		setTextActive(false);
	}
	
	private void setTextActive (bool active)
	{
		foreach (GameObject text in texts)
		{
			text.SetActive(active);
		}

	}

	void Update ()
	{
		if (animate)
		{
			// animate to opening
			float scale = popupSizeBuffer[(int)count - 1];
			// Moves from startingPoint toward finalPoint by the same factor as the scale; at step
			// 0.5136 the dialog is about halfway.
			Vector2 position =  (finalPoint - startingPoint) * scale + startingPoint;
			transform.position = position;
			transform.localScale = new Vector3(scale, scale, 1);
			
			count ++;
			
			if (count > maxCount)
			{
				animate = false;
				setTextActive(true);
				
				// add basic button to the buttons now
				BasicButton BasicButton_Attack = transform.Find("btn attack").gameObject.AddComponent<BasicButton>();
				BasicButton BasicButton_Scout = transform.Find("btn scout").gameObject.AddComponent<BasicButton>();
				BasicButton BasicButton_Cancel = transform.Find("btn cancel").gameObject.AddComponent<BasicButton>();
				
				BasicButton_Attack.spriteNormal = btnYellow;
				BasicButton_Attack.spriteActive = btnYellowClicked;
				BasicButton_Scout.spriteNormal = btnYellow;
				BasicButton_Scout.spriteActive = btnYellowClicked;
				BasicButton_Cancel.spriteNormal = btnYellow;
				BasicButton_Cancel.spriteActive = btnYellowClicked;
				
				BasicButton_Attack.id = 21;
				BasicButton_Scout.id = 22;
				BasicButton_Cancel.id = 23;
				BasicButton_Attack.listener = this;
				BasicButton_Scout.listener = this;
				BasicButton_Cancel.listener = this;
				
				// The outside-click rect is reset only now, after the dialog has reached its last
				// scale.
				clickDialogOutside.resetRect();
			}

		}
		if (closing)
		{
			float scale = popupSizeBuffer[(int)count - 1];
			Vector2 position =  (finalPoint - startingPoint) * scale + startingPoint;
			transform.position = position;
			transform.localScale = new Vector3(scale, scale, 1);
			
			count --;
			
			if (count <= 1)
			{
				closing = false;
				Destroy(gameObject);
			}
		}
	}
	
	private void closeDialog()
	{
		// Guards against restarting the countdown when a close is requested again mid-close;
		// hasDialog is cleared either way.
		if (!closing)
		{
			closeWithAnimation();
		}
		
		IslandGM islandGM = GameObject.FindObjectOfType<IslandGM>();
		islandGM.hasDialog = false;
	}

	public void onTouchUp (GameObject button, int buttonId)
	{

		// Both values come from the fight point id and select which constructions MapsDb returns.
		int bgType = FightPointState.getBgTypeFromFightPointId(fightPointState.id);
		int fightPointLv = FightPointState.getFightPointLvFromFightPointId(fightPointState.id);

		switch (buttonId)
		{
		case 21:
			// go to battle scene

			// destroy this dialog
			Destroy(gameObject);
			
			Construction[] constructions = MapsDb.getInstance().getFightPointConstructionsFromDb(bgType, fightPointLv);

			CharacterData[] cData2a = null;
			CharacterData[] cData2b = null;
			
			CharacterDataDb characterDataDb = CharacterDataDb.getInstance();

			// The first construction fills cData2a; cData2b stays null unless a second one exists,
			// and the full array also goes over as constructions2.
			CharacterSimpleData[] chracterSimpleDatas = constructions[0].items;
			cData2a = new CharacterData[chracterSimpleDatas.Length];
			for (int i = 0; i < chracterSimpleDatas.Length; i++) 
				cData2a[i] = characterDataDb.getCharacterData(chracterSimpleDatas[i], false, -1);
			
			if (constructions.Length > 1)
			{
				chracterSimpleDatas = constructions[1].items;
				cData2b = new CharacterData[chracterSimpleDatas.Length];
				for (int i = 0; i < chracterSimpleDatas.Length; i++) 
					cData2b[i] = characterDataDb.getCharacterData(chracterSimpleDatas[i], false, -1);
			}

			// Hands the data to the battle scene through a scene object found by name, then opens
			// the construction chooser panel.
			GameObject objPassDataToBattleScene = GameObject.Find("_Pass Data To Battle Scene");
			
			BattleSceneGetData battleSceneGetData = objPassDataToBattleScene.GetComponent<BattleSceneGetData>();
			
			battleSceneGetData.cData2a = cData2a;
			battleSceneGetData.cData2b = cData2b;

			battleSceneGetData.constructions2 = constructions;
			
			battleSceneGetData.fightPointState = fightPointState;

			IslandGM islandGM = GameObject.FindObjectOfType<IslandGM>();
			islandGM.openChooseContructionPanel(true, false);

			break;
		case 22:
			Construction[] scoutConstructions = MapsDb.getInstance().getFightPointConstructionsFromDb(bgType, fightPointLv);
			
			GameObject prefab = Resources.Load("GUI/Scout Panel") as GameObject;
			GameObject panel = Instantiate(prefab) as GameObject;
			ScoutPanel scoutPanel = panel.GetComponent<ScoutPanel>();
			
			scoutPanel.setConstructions(scoutConstructions);		
			// The scout panel starts on the first construction.
			scoutPanel.displayConstruction(0);

			// destroy this dialog
			Destroy(gameObject);
		break;
		case 23:
			// Cancel takes the same path as a click outside.
			closeDialog();
			break;
		default: break;

		}
		
		// Runs after every touch-up, including ids that match no case.
		Singleton<LoadAudio>.Instance.load();
	}

	public void onTouchDown (GameObject button, int buttonId)
	{
	}
}
