/*
 * Pops up the list of attacks made on this account. The panel widens in Update, then StartEvent
 * measures the table and queries storage for records whose defender is this account. The callback
 * fills three static lists that line up by index: the records newest first, "Xd Yh ago" strings,
 * and new-flags. It then deletes server records beyond the newest 15 and saves the newest time as
 * last checked. OnGUI draws one scrollable row per record, and tapping a row opens the
 * revenge-or-replay panel wired to this panel's handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;

public class FightHistoryPanel : MonoBehaviour, BasicButton.OnTouchListener {

	/// <summary>
	/// After sorting newest first, records past this count are deleted on the server and dropped
	/// from the list.
	/// </summary>
	const int MAX_RECORD_NUM = 15;

	/// <summary>
	/// Each panel's own, so that server callbacks arriving after their panel is disabled or destroyed
	/// can skip their work, even while a reopened panel is active.
	/// </summary>
	bool isActive = false;

	public GameObject revengeOrReplayPanel;
	public GUIStyle textStyleItemTitle;
	public GUIStyle textStyleItemDescription;
	public GUIStyle textStyleWin;
	public GUIStyle textStyleLose;
	public Transform leftTop;
	public Transform rightBottom;
	public GameObject loadingIndicator;
	public GameObject textNoRecord;
	public GUIText titleText;
	public Texture2D itemBg;
	public Texture2D iconFight;
	public Texture2D iconNew;
	public BasicButton buttonX;

	string winString = string.Empty;
	string defeatString = string.Empty;
	string beingAtkString = string.Empty;

	/// <summary>
	/// scrollPosY is the rows' vertical offset, 0 or negative. movingScrollDelta is the fling speed
	/// left after a fast drag.
	/// </summary>
	Rect tableRect;
	float rowHeight;
	float scrollPosY;
	float movingScrollDelta;
	bool isScrolling;
	
	/// <summary>
	/// These are static, so they outlive the panel. A reopened panel draws the last fetched list at
	/// once while it fetches again.
	/// </summary>
	static List<AttackRecord> attackRecords;
	static List<string> attackTimes;
	static List<bool> isNews;

	/// <summary>
	/// The tapped row's record, read later by the revenge or replay handler that the option panel
	/// calls.
	/// </summary>
	AttackRecord pickedAttackRecord;

	/// <summary>
	/// Child texts, hidden in Start and shown again only when the widen animation ends.
	/// </summary>
	GUIText[] guiTxts;

	Vector3 originalScale;
	/// <summary>
	/// The panel starts at 70% of its x scale. animatingWiden drives the widening in Update, and
	/// popUpAnimCompleted gates OnGUI.
	/// </summary>
	float animShrinkScale = 0.7f;
	bool animatingWiden = true;
	bool popUpAnimCompleted = false;
	
	ClickDialogOutside clickDialogOutside;

	void Awake () {
		// A ClickDialogOutside must sit on the same object; a click outside the dialog calls
		// quitPanel.
		clickDialogOutside = GetComponent<ClickDialogOutside>();
		clickDialogOutside.clickDialogOutsideDelegate = new ClickDialogOutsideDelegate (quitPanel);

		titleText.text = LocalizationText.GetText("BATTLE HISTORY");
	}
	
	void Start () {
		originalScale = transform.localScale;
		// Only x is shrunk, so the panel opens by widening horizontally; an x scale of 1 starts at
		// 0.7.
		transform.localScale = new Vector3 (transform.localScale.x * animShrinkScale, transform.localScale.y, transform.localScale.z);
		// Collected here so that StartEvent can turn the same texts back on.
		guiTxts = GetComponentsInChildren<GUIText> ();
		foreach (GUIText guiTxt in guiTxts) {
			guiTxt.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// isActive belongs to this panel only; the storage callbacks check it before touching the
	/// panel's objects.
	/// </summary>
	void OnEnable () {
		isActive = true;
	}

	void OnDestroy () {
		isActive = false;
	}

	void OnDisable () {
		isActive = false;
	}
	
	/// <summary>
	/// Runs once, when the widening ends, because tableRect depends on the corners' final world
	/// positions.
	/// </summary>
	void StartEvent () {
		Vector2 vec2LeftTop = Camera.main.WorldToScreenPoint (leftTop.position);
		Vector2 vec2RightBottom = Camera.main.WorldToScreenPoint (rightBottom.position);
		// WorldToScreenPoint measures y up from the bottom, while GUI rects measure y down from
		// the top, hence Screen.height minus y. Abs keeps the size positive whichever corner
		// projects higher.
		tableRect = new Rect (vec2LeftTop.x, Screen.height - vec2LeftTop.y, Mathf.Abs (vec2RightBottom.x - vec2LeftTop.x), Mathf.Abs (vec2RightBottom.y - vec2LeftTop.y));

		// Row height is a fixed ratio of table width, so rows keep their shape on any screen; a
		// 400-pixel table gives rows of about 138 pixels.
		rowHeight = tableRect.width * 0.3457f;

		buttonX.listener = this;
		buttonX.resetRect ();

		// The indicator appears only when no earlier panel has fetched a list yet.
		if (attackRecords == null) {
			loadingIndicator.SetActive(true);
		} else {
			loadingIndicator.SetActive(false);
		}

		getAttackRecords ();

		winString = LocalizationText.GetText("win");
		defeatString = LocalizationText.GetText("defeat");
		beingAtkString = LocalizationText.GetText("being attacked");
		
		foreach (GUIText guiTxt in guiTxts) {
			guiTxt.gameObject.SetActive (true);
		}
		
		clickDialogOutside.resetRect ();
	}
	
	void Update () {
		scrollHandling ();
		if (animatingWiden) {
			Vector3 temp = transform.localScale;
			// Lerp from zero to (5,0,0) by deltaTime adds 5 × deltaTime to x, so going from 0.7 to
			// an x scale of 1 takes about 0.06 seconds.
			temp += Vector3.Lerp (Vector3.zero, new Vector3 (5.0f, 0.0f, 0.0f), Time.deltaTime);
			transform.localScale = temp;
			// Any overshoot snaps back to the original scale before the table starts.
			if (transform.localScale.x > originalScale.x) {
				transform.localScale = originalScale;
				animatingWiden = false;
				popUpAnimCompleted = true;
				StartEvent ();
			}
		}
	}

	void OnGUI () {

		// Nothing is drawn until StartEvent has set tableRect and rowHeight.
		if (!popUpAnimCompleted) {
			return;
		}
		
		// The loop runs to attackRecords.Count. attackTimes and isNews are at least that long,
		// because they are built before the record list is cut to MAX_RECORD_NUM.
		if (attackRecords != null && attackTimes != null && isNews != null) {
			// Inside the group, positions are relative to tableRect and rows outside it are
			// clipped, so scrollPosY shifts every row at once.
			GUI.BeginGroup (tableRect);
			for (int i = 0; i < attackRecords.Count; i++) {
				drawListItem (new Vector2 (0, rowHeight * i + scrollPosY), rowHeight, beingAtkString, attackTimes[i], i, isNews[i]);
			}
			GUI.EndGroup ();
		}
	}
	
	/// <summary>
	/// Draws one row at startPos: a background, an invisible button over the whole row, the fight
	/// icon, three text lines, an arrow and, for unseen records, the new badge.
	/// </summary>
	void drawListItem (Vector2 startPos, float gridHeight, string title, string description, int index, bool isNew) {

		// The row fills 90% of its slot, which leaves a gap between rows.
		float itemHeight = gridHeight * 0.9f;

		GUI.DrawTexture (new Rect (startPos.x, startPos.y, tableRect.width, itemHeight), itemBg);
		// The button has an empty label and covers the whole row, so a tap anywhere on the row
		// picks it.
		if (GUI.Button (new Rect (startPos.x, startPos.y, tableRect.width, itemHeight), string.Empty, textStyleItemTitle)) {
			// Clearing the flag in the static list drops the badge the next time the list is
			// drawn.
			isNews[index] = false;
			
			GameObject optionPanel = Instantiate (revengeOrReplayPanel) as GameObject;
			FightHistoryRevengeOrReplayPanel fhrrp = optionPanel.GetComponent<FightHistoryRevengeOrReplayPanel> ();
			fhrrp.btnRevengeDelegate = new BtnRevengeDelegate (optionPanelRevengeEvent);
			fhrrp.btnReplayDelegate = new BtnReplayDelegate (optionPanelReplayEvent);
			// A record that has already been revenged gets no revenge button.
			if (attackRecords[index].isRevenged) {
				fhrrp.btnRevenge.gameObject.SetActive (false);
			}
			
			// Stored before this panel is destroyed, because the option panel's delegates point at
			// this panel's handlers.
			pickedAttackRecord = attackRecords[index];
			
			Destroy (gameObject);
		}

		float iconSize = itemHeight * 0.4f;
		float iconWidth = iconSize;
		float iconPosX = 10;
		float iconPosY = (itemHeight - iconSize) * 0.5f;

		GUI.DrawTexture (new Rect (startPos.x + iconPosX, startPos.y + iconPosY, iconWidth, iconSize), iconFight);

		float textPosXs = iconPosX + iconWidth + 7;
		// Text offsets scale with iconPosY. With itemHeight 100, iconPosY is 30, so the title sits
		// at 3, the time at 33 and the result at about 56.
		float textPosY1 = iconPosY * 0.1f; //text "being attacked"
		float textWidth = tableRect.width * 0.67f;
		GUI.Label (new Rect (textPosXs, startPos.y + textPosY1, textWidth, rowHeight), title, textStyleItemTitle);

		float textPosY2 = textPosY1 * 11.0f; //text "2d 3h ago"
		GUI.Label (new Rect (textPosXs, startPos.y + textPosY2, textWidth, rowHeight), description, textStyleItemDescription);
		
		bool isWin = attackRecords [index].defendSuccess;
		float wdPosY = textPosY2 * 1.7f;
		GUI.Label (new Rect (textPosXs, startPos.y + wdPosY, textWidth, rowHeight), isWin ? winString : defeatString, isWin ? textStyleWin : textStyleLose);

		// The arrow sits 16 pixels in from the table's right edge.
		float arrowPosX = tableRect.width - 6 - 10;
		float arrowPosY = itemHeight * 0.3f;
		GUI.Label (new Rect (arrowPosX, startPos.y + arrowPosY, 20, 20), ">", textStyleItemTitle);

		if (isNew) {
			float iconNewSize = itemHeight * 0.6f;
			// The badge sits 10 pixels left of the arrow and 10 pixels above the row's bottom.
			float iconNewPosX = arrowPosX - iconNewSize - 10;
			float iconNewPosY = itemHeight - iconNewSize - 10;
			GUI.DrawTexture (new Rect (iconNewPosX, startPos.y + iconNewPosY, iconNewSize, iconNewSize), iconNew);
		}
	}
	
	/// <summary>
	/// Opens the PvP panel on the attacker in revenge mode with the recorded background, and hands
	/// the record to the object that carries data into the battle scene. It expects both IslandGM
	/// and that object to be in the scene.
	/// </summary>
	void optionPanelRevengeEvent () {
		// The record's attacker becomes the player to search for and fight.
		string defenderAcctID = pickedAttackRecord.attackerAcctId;
		
		IslandGM islandGM = FindObjectOfType (typeof (IslandGM)) as IslandGM;
		PvpPanel pvpPanel = islandGM.pvpAttackPanel.GetComponent<PvpPanel> ();
		pvpPanel.gameObject.SetActive (true);

		pvpPanel.resetSearchPlayerPage ();

		pvpPanel.resetData ();
		pvpPanel.searchSinglePlayer (defenderAcctID);
		pvpPanel.isRevenge = true;
		pvpPanel.useDummyFightPointState = true;
		pvpPanel.revengeBgType = pickedAttackRecord.bgType;

		
		GameObject battleSceneDataObj = GameObject.Find ("_Pass Data To Battle Scene");
		BattleSceneGetData battleData = battleSceneDataObj.GetComponent<BattleSceneGetData> ();
		battleData.myAttackRecord = pickedAttackRecord;
	}
	
	void optionPanelReplayEvent () {
		replayBattle (pickedAttackRecord);
	}

	/// <summary>
	/// A single-touch drag moves the list directly. A fast drag leaves a fling speed that keeps the
	/// list moving and shrinks each frame.
	/// </summary>
	void scrollHandling () {
		isScrolling = false;
		if (Input.touches.Length == 1) {
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved) {
				isScrolling = true;
				
				float tempScrollPosY = scrollPosY;
				// Touch y grows upward while GUI y grows downward, so subtracting the delta makes
				// the rows follow the finger.
				tempScrollPosY -= touch.deltaPosition.y;
				
				tempScrollPosY = trimScollPosition (tempScrollPosY);
				
				scrollPosY = tempScrollPosY;
				
				// Speed in pixels per second; the touch's deltaTime is the time since its last
				// change.
				float touchSpeed = Input.touches[0].deltaPosition.y / Input.touches[0].deltaTime;
				movingScrollDelta = touchSpeed * 1.0f;
				
				// Drags up to 40% of screen height per second leave no fling; on a 1000-pixel
				// screen that means 400 pixels per second.
				if (Mathf.Abs (movingScrollDelta) <= Screen.height * 0.4f) {
					movingScrollDelta = 0;
				}
			}
		}
		
		if (movingScrollDelta != 0) {
			float tempScrollPosY = scrollPosY;
			// Lerp from p toward p minus delta by deltaTime moves the list delta × deltaTime, so
			// 800 pixels per second over 0.02 seconds moves 16 pixels.
			tempScrollPosY = Mathf.Lerp (tempScrollPosY, tempScrollPosY - movingScrollDelta, Time.deltaTime);
			
			float trimmedScrollY = trimScollPosition (tempScrollPosY);
			// Reaching either end stops the fling.
			if (tempScrollPosY != trimmedScrollY) {
				movingScrollDelta = 0;
			}
			tempScrollPosY = trimmedScrollY;
			
			scrollPosY = tempScrollPosY;
			
			float newMovingScrollDelta = 0;
			// The speed steps toward zero by 4% of screen height each frame.
			float slowDownValue = Screen.height * 0.04f;
			if (movingScrollDelta > 0) {
				newMovingScrollDelta = movingScrollDelta - slowDownValue;
			} else {
				newMovingScrollDelta = movingScrollDelta - -slowDownValue;
			}
			
			// A step that would reach or cross zero ends the fling rather than reversing it.
			if ((newMovingScrollDelta >= 0 && movingScrollDelta <= 0) || (newMovingScrollDelta <= 0 && movingScrollDelta >= 0)) {
				movingScrollDelta = 0;
			} else {
				movingScrollDelta = newMovingScrollDelta;
			}
		}
	}

	/// <summary>
	/// Clamps an offset between a floor and 0, where 0 puts the first row at the top. A 500-pixel
	/// table with 10 rows of 100 gives a floor of -500, and 3 rows give a floor of 0.
	/// </summary>
	float trimScollPosition (float scrollValue) {
		scrollValue = Mathf.Min (0, scrollValue);
		// The floor puts the last record's row at the table's bottom; records that fit don't scroll.
		scrollValue = Mathf.Max (Mathf.Min (0, tableRect.height - (attackRecords == null ? 0 : attackRecords.Count) * rowHeight), scrollValue);
		return scrollValue;
	}
	
	/// <summary>
	/// Id -1 is the close button. Every touch-up then calls LoadAudio's load.
	/// </summary>
	public void onTouchUp (GameObject button, int buttonId) {
		switch (buttonId) {
		case -1:
			quitPanel();
			break;
		}
		Singleton<LoadAudio>.Instance.load ();
	}
	
	public void onTouchDown (GameObject button, int buttonId) {
	}

	/// <summary>
	/// Used by the close button, by a click outside the panel and by the no-connection dialog; it
	/// expects an IslandGM in the scene.
	/// </summary>
	void quitPanel () {

		IslandGM islandGM = FindObjectOfType (typeof (IslandGM)) as IslandGM;
		islandGM.hasDialog = false;
		
		Destroy (gameObject);
	}

	/// <summary>
	/// Each request gets a fresh GetStorageData, which is handed to its callback.
	/// </summary>
	void getAttackRecords () {
		GetStorageData getStorageData = new GetStorageData();
		getStorageData.setKeys();
		getStorageData.getAttackRecordsByDefenderId (Singleton<BasicInfo>.Instance.acctId, new GetAttackRecordsByDefenderIdCallBack (this, getStorageData));
	}

	/// <summary>
	/// Handles the attack-record query; each of its handlers returns early when its panel is no
	/// longer active.
	/// </summary>
	class GetAttackRecordsByDefenderIdCallBack : App42CallBack, BasicDialog.OnClickListener {
		
		FightHistoryPanel caller;
		GetStorageData getStorageData;
		
		public GetAttackRecordsByDefenderIdCallBack (FightHistoryPanel caller, GetStorageData getStorageData) {
			this.caller = caller;
			this.getStorageData = getStorageData;
		}
		
		public void OnSuccess(object response) {

			// The panel may have closed while the query was running.
			if (!caller.isActive) {
				return;
			}

			caller.loadingIndicator.SetActive (false);
			
			Storage storage = (Storage) response;
			
			IList<Storage.JSONDocument> jsonAtkRecords = storage.GetJsonDocList();
			
			// The static list is reused and cleared, so each fetch replaces its contents
			// completely.
			if (FightHistoryPanel.attackRecords == null) {
				FightHistoryPanel.attackRecords = new List<AttackRecord> (jsonAtkRecords.Count);
			} else {
				FightHistoryPanel.attackRecords.Clear();
				FightHistoryPanel.attackRecords.Capacity = jsonAtkRecords.Count;
			}
			
			for (int i=0; i<jsonAtkRecords.Count; i++) {
				string jsonDoc = jsonAtkRecords[i].GetJsonDoc();
				JSONObject jsonObj = new JSONObject (jsonDoc);
				// tag keeps the storage document id, which is used below to delete records past
				// the limit.
				FightHistoryPanel.attackRecords.Add (new AttackRecord (jsonObj, jsonAtkRecords[i].GetCreatedAt()));
				FightHistoryPanel.attackRecords[i].tag = jsonAtkRecords[i].docId;
			}

			// Sorted newest first, so index 0 is the latest attack and the records past the limit
			// are the oldest.
			SortDescending (FightHistoryPanel.attackRecords);

			//attack times

			if (FightHistoryPanel.attackTimes == null) {
				FightHistoryPanel.attackTimes = new List<string> (FightHistoryPanel.attackRecords.Count);
			} else {
				FightHistoryPanel.attackTimes.Clear();
				FightHistoryPanel.attackTimes.Capacity = FightHistoryPanel.attackRecords.Count;
			}
			
			for (int i=0; i<FightHistoryPanel.attackRecords.Count; i++) {
				// Hours are the remainder after whole days, so 51.5 hours elapsed gives "2d 3h
				// ago".
				TimeSpan timeInterval = DateTime.Now - FightHistoryPanel.attackRecords[i].jsonCreatedtime;
				string lapsed = ((int) timeInterval.TotalDays) + "d " + ((int) timeInterval.TotalHours % 24) + "h ago";
				FightHistoryPanel.attackTimes.Add (lapsed);
			}

			//isnews
			
			if (FightHistoryPanel.isNews == null) {
				FightHistoryPanel.isNews = new List<bool> (FightHistoryPanel.attackRecords.Count);
			} else {
				FightHistoryPanel.isNews.Clear();
				FightHistoryPanel.isNews.Capacity = FightHistoryPanel.attackRecords.Count;
			}

			DateTime timeLastCheckAtkHistory = Singleton<GeneralInfo>.Instance.timeLastCheckAttackHistory;
			for (int i=0; i<FightHistoryPanel.attackRecords.Count; i++) {
				// A record counts as new only if it was created more than 10 ms after the last
				// check. The record whose time was saved as the last check therefore stops being
				// new.
				if (DateTime.Compare (FightHistoryPanel.attackRecords[i].jsonCreatedtime, timeLastCheckAtkHistory) > 0) {
					if ((FightHistoryPanel.attackRecords [i].jsonCreatedtime - timeLastCheckAtkHistory).TotalMilliseconds > 10) {
						FightHistoryPanel.isNews.Add (true);
					} else {
						FightHistoryPanel.isNews.Add (false);
					}
				} else {
					FightHistoryPanel.isNews.Add (false);
				}
			}

			//handling when too many attack records

			if (FightHistoryPanel.attackRecords.Count > MAX_RECORD_NUM) {
				
				//remove from battle history
				for (int i = MAX_RECORD_NUM; i < FightHistoryPanel.attackRecords.Count; i++) {
					// Sends one delete per surplus record, each with its own GetStorageData; with
					// 18 records, indexes 15 to 17 are deleted.
					GetStorageData getStorageData = new GetStorageData ();
					getStorageData.setKeys ();
					getStorageData.removeAttackRecordInBattleHistory (FightHistoryPanel.attackRecords[i].tag, new RemoveAttackRecord (caller, getStorageData, FightHistoryPanel.attackRecords[i].tag));
				}
				
				// With 18 records, RemoveRange(15, 3) leaves the newest 15. attackTimes and isNews
				// keep all 18 entries.
				FightHistoryPanel.attackRecords.RemoveRange (MAX_RECORD_NUM,
				                                             FightHistoryPanel.attackRecords.Count - MAX_RECORD_NUM);
			}

			//update time check attack hitory

			if (FightHistoryPanel.attackRecords.Count > 0) {
				// Saving the newest creation time marks every record fetched here as seen on the
				// next fetch.
				Singleton<GeneralInfo>.Instance.timeLastCheckAttackHistory = FightHistoryPanel.attackRecords [0].jsonCreatedtime;
				Singleton<GeneralInfo>.Instance.updateToDb (new GeneralInfoUpdateServerCallBack (caller));
			}
		}
		
		public void OnException(System.Exception ex) {

			if (!caller.isActive) {
				return;
			}

			App42Exception app42Exception = (App42Exception)ex;
			int appErrorCode = app42Exception.GetAppErrorCode();
			// A one-button dialog; its click closes the dialog and then this panel.
			if (appErrorCode == 0) {//dialog: check internet connection
				GameObject popupDialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				GameObject popupDialogObj = Instantiate (popupDialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				BasicDialog basicDialog = popupDialogObj.GetComponent<BasicDialog>();
				basicDialog.startSingleButtonDialogWithText ("No Internet Connection.", this, null);
			} else if (appErrorCode == 2601) {//no atk records

				// Error 2601 shows the localized "No Record" text in place of the list.
				caller.textNoRecord.SetActive (true);
				caller.loadingIndicator.SetActive (false);
				caller.textNoRecord.guiText.text = LocalizationText.GetText("No Record");
			} else {//other errors: the message in place of the records
				caller.loadingIndicator.SetActive (false);
				caller.textNoRecord.SetActive (true);
				// Any other error shows its message and code in the no-record text.
				caller.textNoRecord.guiText.text = ex.Message + " " + appErrorCode;
			}
		}
		
		/// <summary>
		/// Closing the dialog quits the panel as well.
		/// </summary>
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog) {
			Destroy (dialog);
			
			caller.quitPanel ();
		}
		
		public void onYesNoDialogNoClicked (int dialogId, GameObject dialog) {
		}
	}

	/// <summary>
	/// Callback for one record delete. On error code 0 it resends the same delete with no limit,
	/// and every other outcome is ignored.
	/// </summary>
	class RemoveAttackRecord : App42CallBack {
		
		FightHistoryPanel caller;
		
		GetStorageData getStorageData;
		string docId;
		
		public RemoveAttackRecord (FightHistoryPanel caller, GetStorageData getStorageData, string docId) {
			this.caller = caller;
			this.getStorageData = getStorageData;
			this.docId = docId;
		}
		
		public void OnSuccess(object response) {
		}
		
		public void OnException(System.Exception ex) {
			App42Exception app42Exception = (App42Exception)ex;
			int appErrorCode = app42Exception.GetAppErrorCode();
			if (appErrorCode == 0) {//internet
				getStorageData.removeAttackRecordInBattleHistory (docId, this);
			} else {
			}
		}
	}

	/// <summary>
	/// On error code 0 it saves GeneralInfo again with no limit.
	/// </summary>
	class GeneralInfoUpdateServerCallBack : ResultCallBack {
		
		FightHistoryPanel caller;
		
		public GeneralInfoUpdateServerCallBack (FightHistoryPanel caller) {
			this.caller = caller;
		}
		
		public void onResult (bool success, System.Exception ex, int appErrorCode) {
			if (!success && appErrorCode == 0) {
				Singleton<GeneralInfo>.Instance.updateToDb (this);
			} else {
			}
		}
	}

	/// <summary>
	/// Sorts in place by creation time, newest first, and returns the same list object.
	/// </summary>
	static List<AttackRecord> SortDescending (List<AttackRecord> list) {
		list.Sort(delegate(AttackRecord a, AttackRecord b) {
			return b.jsonCreatedtime.CompareTo(a.jsonCreatedtime);
		});
		return list;
	}

	/// <summary>
	/// Builds replay data: the attacker's characters as 1a, the first defender construction as 2a
	/// and a second one, if any, as 2b. 1b stays null, and then BattleScene loads.
	/// </summary>
	void replayBattle (AttackRecord atkRecord) {
		BattleRecord battleRecord = atkRecord.battleRecord;

		Construction ac = battleRecord.attackerConstruction;
		Construction[] dc = battleRecord.defenderConstructions;
		
		CharacterData[] cData1a = null;
		CharacterData[] cData1b = null;
		CharacterData[] cData2a = null;
		CharacterData[] cData2b = null;

		CharacterDataDb cDataDb = CharacterDataDb.getInstance ();

		cData1a = charSimpleDatasToCharDataArray(ac.items, cDataDb);
		
		cData2a = charSimpleDatasToCharDataArray(dc[0].items, cDataDb);

		if (dc.Length > 1) {
			cData2b = charSimpleDatasToCharDataArray(dc[1].items, cDataDb);
		}
		
		//pass  data to battle scene

		GameObject battleSceneDataObj = GameObject.Find ("_Pass Data To Battle Scene");
		BattleSceneGetData battleData = battleSceneDataObj.GetComponent<BattleSceneGetData> ();
		
		// Reset first so that nothing from an earlier battle is left in the shared object.
		battleData.reset ();
		battleData.cData1a = cData1a;
		battleData.cData1b = cData1b;
		battleData.cData2a = cData2a;
		battleData.cData2b = cData2b;
		battleData.attackRecord = atkRecord;
		battleData.isReplay = true;
		
		int bgType = atkRecord.bgType;
		// For example, bgType 3 gives stage type 3099.
		int stageType = bgType * 1000 + 99;
		FightPointState fightPointState =  new FightPointState (stageType, 0, true, null);

		battleData.fightPointState = fightPointState;

		Application.LoadLevel ("BattleScene");
	}

	/// <summary>
	/// Converts each entry in order through getCharacterData(entry, false, -1); an empty input
	/// gives an empty array.
	/// </summary>
	CharacterData[] charSimpleDatasToCharDataArray (CharacterSimpleData[] cSimpleDatas, CharacterDataDb charaDataDb) {
		CharacterData[] cDatas = new CharacterData[cSimpleDatas.Length];
		for (int i=0; i<cSimpleDatas.Length; i++) {
			cDatas[i] = charaDataDb.getCharacterData (cSimpleDatas[i], false, -1);
		}
		return cDatas;
	}
}
