/*
 * Runs an egg-hatching shop panel: it plays an opening shrink animation, then wires its buttons,
 * shows localized prices, and lets the player pay gold or gems for a random character they don't
 * own yet. A purchase draws a character first, then charges the currency, saves money and items
 * through callbacks that show retry dialogs on failure, and swaps to a hatching panel whose egg
 * calls back eggCracked to show the result. Info buttons switch to a scrollable OnGUI grid of each
 * egg's possible characters, with touch drag and fling momentum handled every frame in Update.
 * Closing clears the island's dialog flag and destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseEggPanel : MonoBehaviour, BasicButton.OnTouchListener, BasicDialog.OnClickListener {
	/// <summary>
	/// Dialog ids are read back in onDialogButtonClicked to decide whether the button only closes
	/// the dialog or also retries a failed save.
	/// </summary>
	private const int DIALOG_ID_CLOSE_DIALOG = -973;
	private const int DIALOG_ID_UPDATE_MONEY_NO_INTERNET = 845;
	private const int DIALOG_ID_UPDATE_ITEM_NO_INTERNET = 734;

	public BasicButton[] buttons, infoButtons;
	public BasicButton backButton;
	
	public GUIText textTitle;
	public GUIText[] textDescriptions, textPrices;
	public Egg[] eggs;

	[SerializeField]ClickDialogOutside clickDialogOutside;

	// for GUI
	public Texture2D[] charAtks, charDefs, charBricks, charHeroes;
	public Texture2D tickIcon;
	public Texture2D gridItemBg;
	public Transform infoPageTopLeft, infoPageBotRight;
	Rect infoGridsRect;
	float gridLength;
	bool isShowingInfoPage = false;

	/// <summary>
	/// Character code of the last draw; -1 means the egg's pool had nothing left. Codes are read as
	/// pack * 100 + 1-based index, as getHeadTexture shows.
	/// </summary>
	int crackedCharacterType = -1;
	/// <summary>
	/// These pools are replaced by filtered copies on every draw, so characters already owned drop
	/// out for the rest of this panel's life.
	/// </summary>
	int[] eggNormalCharacterSet = {104, 111, 116, 102, 112, 103, 115, 
		201, 204, 
		301, 302};
	int[] eggSilverCharacterSet = {114, 118, 119, 120, 105, 108, 109, 110, 101,
		202, 205, 207, 206, 208, 203,
		303, 304, 305, 307};
	int[] eggGoldCharacterSet = {501, 502, 503, 504, 505};
	int[] infoCharacters;

	int gridNumPerRow = 5;
	/// <summary>
	/// Vertical offset of the info grid in GUI pixels; trimScollPosition keeps it at or below zero,
	/// and negative values move the grid up.
	/// </summary>
	float scrollPosY = 0;
	/// <summary>
	/// Fling velocity in pixels per second left over from the last drag; scrollHandling decays it
	/// to zero frame by frame.
	/// </summary>
	float movingScrollDelta;
	bool isScrolling = false;

	GUIText[] guiTxts;
	Vector3 originalScale;
	bool animatingShrink = true;
	float animEnlargeScale = 1.2f;

	/// <summary>
	/// Starts the panel at 1.2 times its scale with every text hidden; Update shrinks it back and
	/// only then calls StartEvent.
	/// </summary>
	void Awake()
	{
		originalScale = transform.localScale;
		transform.localScale *= animEnlargeScale;

		//hide all GUI text until laerging animation complete
		guiTxts = transform.GetComponentsInChildren<GUIText>();
		foreach(GUIText txt in guiTxts)
		{
			txt.gameObject.SetActive(false);
		}

		clickDialogOutside = GetComponent<ClickDialogOutside>();
		// Tapping outside the panel closes it the same way as the close button.
		clickDialogOutside.clickDialogOutsideDelegate = new ClickDialogOutsideDelegate(quitPanel);
	}

	/// <summary>
	/// Runs once, after the shrink animation has restored the original scale, so resetRect sees the
	/// final transform. Egg slots 0, 1 and 2 are bound here to normal, silver and gold, matching
	/// the buttons handled in onTouchUp.
	/// </summary>
	void StartEvent()
	{
		foreach(BasicButton button in buttons)
		{
			button.listener = this;
			button.resetRect();
		}
		foreach(BasicButton button in infoButtons)
		{
			button.listener = this;
			button.resetRect();
		}
		backButton.listener = this;
		backButton.resetRect();

		//show GUI text after animation completed
		foreach(GUIText txt in guiTxts)
		{
			txt.gameObject.SetActive(true);
		}

		clickDialogOutside.resetRect();

		textTitle.text = LocalizationText.GetText("hatch egg title");
		textDescriptions[0].text = LocalizationText.GetText("egg normal des");
		textDescriptions[1].text = LocalizationText.GetText("egg silver des");
		textDescriptions[2].text = LocalizationText.GetText("egg gold des");

		CharacterBuy characterBuy = CharacterBuy.getInstance();
		textPrices[0].text = characterBuy.getEggPrice(Egg.EGG_TYPE_NORMAL).ToString();
		textPrices[1].text = characterBuy.getEggPrice(Egg.EGG_TYPE_SIVLER).ToString();
		textPrices[2].text = characterBuy.getEggPrice(Egg.EGG_TYPE_GOLD).ToString();

		eggs[0].eggType = Egg.EGG_TYPE_NORMAL;
		eggs[1].eggType = Egg.EGG_TYPE_SIVLER;
		eggs[2].eggType = Egg.EGG_TYPE_GOLD;
	}

	void Update () {
		if(animatingShrink)
		{
			Vector3 temp = transform.localScale;
			// Lerp clamps its factor to [0, 1], so this subtracts 5 * deltaTime from x and y, e.g.
			// 0.1 per frame at 50 fps; z is untouched.
			temp -= Vector3.Lerp(Vector3.zero, new Vector3(5.0f, 5.0f, 0.0f), Time.deltaTime);
			transform.localScale = temp;
			// Overshooting below the original size is snapped back, which also makes StartEvent
			// fire exactly once.
			if(transform.localScale.x < originalScale.x)
			{
				transform.localScale = originalScale;
				animatingShrink = false;
				StartEvent();
			}
		}

		if(isShowingInfoPage)
		{
			scrollHandling();
		}
	}

	/// <summary>
	/// Ids: -100 closes, 121 to 123 buy the egg in slot 0 to 2, 441 to 443 open that slot's info
	/// page, and -200 returns from the info page with the scroll reset to the top.
	/// </summary>
	public void onTouchUp(GameObject button, int buttonId)
	{
		Singleton<LoadAudio>.Instance.load();

		switch(buttonId)
		{
		case -100:
			quitPanel();
			break;
		case 121:
			startLuckyDraw(eggs[0]);
			break;
		case 122:
			startLuckyDraw(eggs[1]);
			break;
		case 123:
			startLuckyDraw(eggs[2]);
			break;

		case 441:
			showInfoPage(0);
			break;
		case 442:
			showInfoPage(1);
			break;
		case 443:
			showInfoPage(2);
			break;
		case -200:
			showChooseEggPage();
			scrollPosY = 0;
			break;

		}
	}

	public void onTouchDown(GameObject button, int buttonId)
	{

	}

	void startLuckyDraw(Egg egg)
	{
		// The draw happens before the price check, so a full collection is reported even when the
		// player couldn't afford the egg.
		crackedCharacterType = luckyDraw(egg.eggType);

		if(crackedCharacterType == -1)//all chars in this egg set have been owned before.
		{
			GameObject duplicateCharPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
			GameObject dialogObj = Instantiate(duplicateCharPrefab) as GameObject;
			BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
			basicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
			basicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("got all chars in egg set"), this, null);
			return;
		}

		CharacterBuy characterBuy = CharacterBuy.getInstance();
		int price = characterBuy.getEggPrice(egg.eggType);
		OwnedMoney ownedMoney = OwnedMoney.getInstance();

		// Normal eggs cost gold and the others cost gems; the balance is lowered locally before
		// the save, and a failed save is handled by the callback's retry dialog rather than
		// refunded here.
		if(egg.eggType == Egg.EGG_TYPE_NORMAL)
		{
			if(price <= ownedMoney.gold)
			{
				ownedMoney.gold -= price;
				ownedMoney.updateToDb(new UpdateOwnedMoneyCallBack(this));
				refreshTopBar();
			}
			else
			{
				GameObject outOfMoneyPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				GameObject dialogObj = Instantiate(outOfMoneyPrefab) as GameObject;
				BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
				basicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
				basicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("not enough gold"), this, null);
				return;
			}
		}
		else
		{
			if(price <= ownedMoney.gem)
			{
				ownedMoney.gem -= price;
				ownedMoney.updateToDb(new UpdateOwnedMoneyCallBack(this));
				refreshTopBar();
			}
			else
			{
				GameObject outOfMoneyPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				GameObject dialogObj = Instantiate(outOfMoneyPrefab) as GameObject;
				BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
				basicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
				basicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("not enough gem"), this, null);
				return;
			}
		}

		// From here on the purchase has succeeded: the choose-egg page is hidden and the hatching
		// panel takes over.
		GameObject panel = transform.Find("choose egg panel").gameObject;
		GameObject title = transform.Find("title").gameObject;
		GameObject closeBtn = transform.Find("btn x").gameObject;
		panel.SetActive(false);
		title.SetActive(false);
		closeBtn.SetActive(false);
		// Only the hatching page ignores taps outside; a refused egg leaves the choose-egg page as it was.
		clickDialogOutside.enabled = false;

		GameObject hatchingPanel = transform.Find("hatching egg panel").gameObject;
		hatchingPanel.SetActive(true);
		Transform hatching_egg = hatchingPanel.transform.Find("egg");
		Egg hatchingEgg = hatching_egg.GetComponent<Egg>();
		hatchingEgg.eggType = egg.eggType;
		// shakeAndCrack ends by invoking this delegate, which reveals crackedCharacterType in
		// eggCracked.
		hatchingEgg.eggCrackDelegate = new EggCrackedDelegate(eggCracked);
		hatchingEgg.shakeAndCrack();

		//update owned Item to db
		OwnedItem ownedItem = Singleton<OwnedItem>.Instance;
		// The new character is recorded and saved right away, before the egg finishes cracking.
		ownedItem.addNewCharacter(crackedCharacterType, 1);
		ownedItem.updateToDb(new UpdateOwnedItemCallBack(this));

		GA.API.Design.NewEvent("Buy egg", egg.eggType, Singleton<BasicInfo>.Instance.level, Singleton<GeneralInfo>.Instance.lastUnlockedBgType, OwnedMoney.getInstance().gem);

	}

	void refreshTopBar()
	{
		IslandGM islandGm = FindObjectOfType<IslandGM>();
		islandGm.setTopBarValues();
	}

	/// <summary>
	/// Save callback for owned items; success does nothing, and failure shows a dialog on the
	/// caller.
	/// </summary>
	private class UpdateOwnedItemCallBack : ResultCallBack
	{
		ChooseEggPanel caller;
		public UpdateOwnedItemCallBack(ChooseEggPanel caller)
		{
			this.caller = caller;
		}

		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(!success)
			{
				// An error code of 0 is shown as a no-internet dialog whose button retries the
				// item save; any other code is logged with the exception message and shown as a
				// close-only dialog.
				if(appErrorCode == 0)
				{
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					
					GameObject dialogGo = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog basicDialog = dialogGo.GetComponent<BasicDialog>();
					basicDialog.dialogId = DIALOG_ID_UPDATE_ITEM_NO_INTERNET;
					basicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), caller, null);
					
				}
				else
				{
					
					SendLog.getInstance().error("ChooseEggPanel -> UpdateOwnedMoneyCallBack:" + ex.Message+" appErrorCode: "+appErrorCode+" acctId: "+Singleton<BasicInfo>.Instance.acctId);
					string str = ex.Message+" "+appErrorCode;
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					
					GameObject dialogGo = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog basicDialog = dialogGo.GetComponent<BasicDialog>();
					basicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
					basicDialog.startSingleButtonDialogWithText(str, caller, null);
				}
			}
		}
	}

	/// <summary>
	/// Money counterpart of UpdateOwnedItemCallBack, with the same two failure paths but retrying
	/// the money save.
	/// </summary>
	private class UpdateOwnedMoneyCallBack : ResultCallBack
	{
		ChooseEggPanel caller;
		public UpdateOwnedMoneyCallBack(ChooseEggPanel caller)
		{
			this.caller = caller;
		}
		
		public void onResult(bool success, System.Exception ex, int appErrorCode)
		{
			if(!success)
			{
				if(appErrorCode == 0)
				{
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					
					GameObject dialogGo = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog basicDialog = dialogGo.GetComponent<BasicDialog>();
					basicDialog.dialogId = DIALOG_ID_UPDATE_MONEY_NO_INTERNET;
					basicDialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), caller, null);
					
				}
				else
				{
					
					SendLog.getInstance().error("ChooseEggPanel -> UpdateOwnedMoneyCallBack:" + ex.Message+" appErrorCode: "+appErrorCode+" acctId: "+Singleton<BasicInfo>.Instance.acctId);
					string str = ex.Message+" "+appErrorCode;
					GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
					
					GameObject dialogGo = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					BasicDialog basicDialog = dialogGo.GetComponent<BasicDialog>();
					basicDialog.dialogId = DIALOG_ID_CLOSE_DIALOG;
					basicDialog.startSingleButtonDialogWithText(str, caller, null);
				}
			}
			
		}
	}

	/// <summary>
	/// Filters all three pools at once, because the silver and gold pools are built from two sets
	/// each. Returns a uniform pick from the weighted pool, or -1 when it is empty.
	/// </summary>
	int luckyDraw(int eggType)
	{
		int charType = 0;
		
		eggNormalCharacterSet = deleteOwnCharInCharSet(eggNormalCharacterSet);
		eggSilverCharacterSet = deleteOwnCharInCharSet(eggSilverCharacterSet);
		eggGoldCharacterSet = deleteOwnCharInCharSet(eggGoldCharacterSet);

		int[] charSet = getLuckDrawPool(eggType);

		if(charSet.Length == 0) return -1;

		int randomCharIndex = Random.Range(0, charSet.Length);
		charType = charSet[randomCharIndex];
		
		return charType;
	}

	/// <summary>
	/// The silver pool is the normal set plus the silver set twice, and the gold pool is the silver
	/// set plus the gold set twice, so the egg's own tier is twice as likely per character. With
	/// nothing owned, silver gives 11 + 2 * 19 = 49 slots, so each silver character has 2/49 and
	/// each normal one 1/49.
	/// </summary>
	int[] getLuckDrawPool(int eggType)
	{
		int[] charSet = null;
		if(eggType == Egg.EGG_TYPE_NORMAL)
		{
			charSet = eggNormalCharacterSet;
		}
		else if(eggType == Egg.EGG_TYPE_SIVLER)
		{
			charSet = new int[eggNormalCharacterSet.Length + eggSilverCharacterSet.Length * 2];
			eggNormalCharacterSet.CopyTo(charSet, 0);
			eggSilverCharacterSet.CopyTo(charSet, eggNormalCharacterSet.Length);
			eggSilverCharacterSet.CopyTo(charSet, eggNormalCharacterSet.Length + eggSilverCharacterSet.Length);
		}
		else if(eggType == Egg.EGG_TYPE_GOLD)
		{
			charSet = new int[eggSilverCharacterSet.Length + eggGoldCharacterSet.Length * 2];
			eggSilverCharacterSet.CopyTo(charSet, 0);
			eggGoldCharacterSet.CopyTo(charSet, eggSilverCharacterSet.Length);
			eggGoldCharacterSet.CopyTo(charSet, eggSilverCharacterSet.Length + eggGoldCharacterSet.Length);
		}
		
		return charSet;
	}

	/// <summary>
	/// Two passes: mark owned entries with -1 while counting survivors, then copy the survivors
	/// into an array of exactly that size. The marks are written into the array passed in, which
	/// luckyDraw then replaces with the result.
	/// </summary>
	int[] deleteOwnCharInCharSet(int[] charSet)
	{
		OwnedItem ownedItem = Singleton<OwnedItem>.Instance;
		
		int newLength = 0;
		for(int i = 0; i < charSet.Length; i++ )
		{
			int charType = charSet[i];
			if(ownedItem.isCharacterTypeOwned(charType))
			{
				charSet[i] = -1;
			}
			else
			{
				newLength++;
			}
		}
		
		int[] newCharacterSet = new int[newLength];
		int counter = 0;
		foreach(int charType in charSet)
		{
			if(charType != -1)
			{
				newCharacterSet[counter] = charType;
				counter ++;
			}
		}
		
		return newCharacterSet;
	}

	/// <summary>
	/// Called by the hatching egg once it has cracked; the drawn character is placed where the
	/// result panel's Hero1_0 marker sits.
	/// </summary>
	void eggCracked()
	{
		GameObject hatchingPanel = transform.Find("hatching egg panel").gameObject;
		Transform hatching_egg = hatchingPanel.transform.Find("egg");
		hatching_egg.gameObject.SetActive(false);

		Transform resultPanel = hatchingPanel.transform.Find("result panel");
		resultPanel.gameObject.SetActive(true);

		Vector3 charPos = resultPanel.Find("Hero1_0").position;
		GameObject crackedChar = getCharacterObj(crackedCharacterType);
		crackedChar.transform.position = charPos;
	}

	/// <summary>
	/// The character prefab becomes a child of this panel, scaled 3x, drawn on the GUI sorting
	/// layer at order 13, and its rigidbodies are made kinematic so physics doesn't move it.
	/// </summary>
	GameObject getCharacterObj(int characterType)
	{
		string resourceFileName = CharacterType.getResourceFileName(characterType);
		GameObject characterPrefab = Resources.Load(resourceFileName) as GameObject;
		GameObject charGo = Instantiate(characterPrefab) as GameObject;
		charGo.transform.parent = transform;
		charGo.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);

		//change sorting layer and order layer of character box
		SpriteRenderer[] boxRenderers = charGo.transform.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer boxRenderer in boxRenderers)
		{
			boxRenderer.sortingLayerName = "GUI";
			boxRenderer.sortingOrder = 13;
		}
		Rigidbody2D[] boxRgdBodys = charGo.transform.GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D boxRb in boxRgdBodys)
		{
			boxRb.isKinematic = true;
		}
		return charGo;
	}

	/// <summary>
	/// Shared by the close button and by taps outside the panel.
	/// </summary>
	void quitPanel()
	{
		IslandGM islandGM = FindObjectOfType<IslandGM>();
		islandGM.hasDialog = false;
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Retry dialogs start the same save again with a fresh callback, so a save that keeps failing
	/// keeps showing a dialog until it succeeds.
	/// </summary>
	public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
	{
		switch(dialogId)
		{
		case DIALOG_ID_CLOSE_DIALOG:
			Destroy(dialog);
			return;
		case DIALOG_ID_UPDATE_MONEY_NO_INTERNET:
			OwnedMoney.getInstance().updateToDb(new UpdateOwnedMoneyCallBack(this));
			Destroy(dialog);
			break;
		case DIALOG_ID_UPDATE_ITEM_NO_INTERNET:
			Singleton<OwnedItem>.Instance.updateToDb(new UpdateOwnedItemCallBack(this));
			Destroy(dialog);
			break;
		default:
			break;

		}
	}
	
	public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
	{

	}

	/// <summary>
	/// Converts the two corner markers to screen space and flips y, because GUI rects count y down
	/// from the top while screen points count it up from the bottom. The cell size fits
	/// gridNumPerRow cells across the width.
	/// </summary>
	void showInfoPage(int eggType)
	{
		GameObject panel = transform.Find("choose egg panel").gameObject;
		panel.SetActive(false);
		backButton.gameObject.SetActive(true);

		Vector2 swipePanelTopLeft = (Vector2)Camera.main.WorldToScreenPoint(infoPageTopLeft.position);
		Vector2 swipePanelBotRight = (Vector2)Camera.main.WorldToScreenPoint(infoPageBotRight.position);
		infoGridsRect = new Rect(swipePanelTopLeft.x, Screen.height - swipePanelTopLeft.y, Mathf.Abs(swipePanelBotRight.x - swipePanelTopLeft.x), Mathf.Abs(swipePanelBotRight.y - swipePanelTopLeft.y));
		gridLength = infoGridsRect.width / gridNumPerRow;

		isShowingInfoPage = true;

		// The pool lists the tier's characters twice, so repeats are zeroed and the rest packed
		// into infoCharacters. Pools are only filtered by luckyDraw, so before any draw the grid
		// also shows owned characters, marked with the tick.
		int[] charSet = getLuckDrawPool(eggType);
		//delete duplicate character
		for(int i = 0; i < charSet.Length; i++)
		{
			if(charSet[i] == 0) continue;

			int typeIndex = charSet[i];
			for(int j = i + 1; j < charSet.Length; j++)
			{
				if(charSet[j] == 0) continue;
				else if(charSet[j] == typeIndex)
				{
					charSet[j] = 0;
				}
			}
		}
		int length = 0;
		for(int i = 0; i < charSet.Length; i++)
		{
			if(charSet[i] != 0)
			{
				length ++;
			}
		}
		infoCharacters = new int[length];
		int counter = 0;
		for(int i = 0; i < charSet.Length; i++)
		{
			if(charSet[i] != 0)
			{
				infoCharacters[counter] = charSet[i];
				counter ++;
			}
		}
	}



	/// <summary>
	/// Hides the back button again and stops scroll handling and grid drawing; infoCharacters is
	/// kept until the next info page overwrites it.
	/// </summary>
	void showChooseEggPage()
	{
		GameObject panel = transform.Find("choose egg panel").gameObject;
		panel.SetActive(true);
		backButton.gameObject.SetActive(false);

		isShowingInfoPage = false;
	}

	/// <summary>
	/// The group clips drawing to the info rect, which stays empty until showInfoPage has computed
	/// it. Cell i sits at column i % 5 and row i / 5, shifted by scrollPosY; index 7 lands at (2,
	/// 1) grid lengths.
	/// </summary>
	void OnGUI()
	{
		GUI.BeginGroup(new Rect(infoGridsRect.x, infoGridsRect.y, infoGridsRect.width, infoGridsRect.height));
		if(isShowingInfoPage && infoCharacters != null)
		{
			for(int i = 0; i < infoCharacters.Length; i++)
			{
				int col = i % gridNumPerRow;
				int row = i / gridNumPerRow;

				float gridX = col * gridLength;
				float gridY = row * gridLength;
				gridY += scrollPosY;
				GUI.DrawTexture(new Rect(gridX, gridY, gridLength, gridLength), gridItemBg);
				GUI.DrawTexture(new Rect(gridX, gridY, gridLength, gridLength), getHeadTexture(infoCharacters[i]));

				bool isOwned = Singleton<OwnedItem>.Instance.isCharacterTypeOwned(infoCharacters[i]);
				if(isOwned)
				{
					// The tick covers the bottom-right quarter of an owned character's cell.
					GUI.DrawTexture(new Rect(gridX + gridLength * 0.5f, gridY + gridLength * 0.5f, gridLength * 0.5f, gridLength * 0.5f), tickIcon);
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Splits a code into pack and zero-based index: 204 gives charDefs[3] and 501 gives
	/// charHeroes[0]. Packs other than 1, 2, 3 and 5 return null.
	/// </summary>
	Texture2D getHeadTexture(int charType)
	{
		int charPackNumber = charType / 100;
		int charIndex = charType % 100 - 1;
		
		Texture2D tex = null;
		switch(charPackNumber)
		{
		case 1:
			tex = charAtks[charIndex];
			break;
		case 2:
			tex = charDefs[charIndex];
			break;
		case 3:
			tex = charBricks[charIndex];
			break;
		case 5:
			tex = charHeroes[charIndex];
			break;
		default:
			break;
		}
		
		return tex;
	}

	/// <summary>
	/// A one-finger drag moves the grid by the finger's movement, minus because screen y grows
	/// upward. The drag's speed is kept as fling momentum only above 40% of the screen height per
	/// second.
	/// </summary>
	void scrollHandling()
	{
		isScrolling = false;
		if(UnityEngine.Input.touches.Length == 1)
		{
			Touch touch = UnityEngine.Input.touches[0];
			if(touch.phase == TouchPhase.Moved)
			{
				isScrolling = true;
				float newScrollPosY = scrollPosY;
				
				newScrollPosY -= touch.deltaPosition.y;
				newScrollPosY = trimScollPosition(newScrollPosY);
				scrollPosY = newScrollPosY;

				float currentScrollVelocity = UnityEngine.Input.touches[0].deltaPosition.y/ UnityEngine.Input.touches[0].deltaTime;
				movingScrollDelta = currentScrollVelocity * 1;
				
				if(Mathf.Abs(movingScrollDelta) <= Screen.height * 0.4f)
				{
					movingScrollDelta = 0;
				}
			}
		}
		if(movingScrollDelta != 0)
		{
			float tbScrollPosY = scrollPosY;
			// Lerp with factor deltaTime moves the grid by movingScrollDelta * deltaTime; hitting
			// either clamp ends the fling.
			tbScrollPosY = Mathf.Lerp(tbScrollPosY, tbScrollPosY - movingScrollDelta, Time.deltaTime);
			float trimTbScrollPosY = trimScollPosition(tbScrollPosY);
			if(tbScrollPosY != trimTbScrollPosY)
			{
				movingScrollDelta = 0;
			}
			tbScrollPosY = trimTbScrollPosY;
			
			scrollPosY = tbScrollPosY;
			

			float newMovingScrollDelta = 0.0f;
			// Momentum loses 4% of the screen height each frame and is zeroed if that would cross
			// or reach zero; at 1000 pixels high a 600 fling loses 40 per frame and stops after 15
			// frames.
			float slowDownValue = Screen.height * 0.04f;
			if(movingScrollDelta > 0)
			{
				newMovingScrollDelta = movingScrollDelta - slowDownValue;
			}
			else
			{
				newMovingScrollDelta = movingScrollDelta - (-slowDownValue);
			}
			if((newMovingScrollDelta >= 0 && movingScrollDelta <= 0) || (newMovingScrollDelta <= 0 && movingScrollDelta >= 0))
			{
				movingScrollDelta = 0.0f;
			}
			else
			{
				movingScrollDelta = newMovingScrollDelta;
			}
		}
		
	}

	float trimScollPosition(float scrollValue)
	{
		scrollValue = Mathf.Min(0, scrollValue);
		// Clamps the scroll between 0 and minus (rows - 1) grid lengths, with rows counted by
		// integer division. For example, 12 characters give 12 / 5 - 1 = 1, so the lowest value is
		// -gridLength; fewer than five characters don't scroll.
		scrollValue = Mathf.Max(Mathf.Max(0, infoCharacters.Length / gridNumPerRow - 1) * gridLength * -1, scrollValue);
		return scrollValue;
	}
}
