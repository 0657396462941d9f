/*
 * Shows a high-score table with a global tab and a friends tab, drawn with immediate-mode GUI
 * inside a rectangle taken from two marker transforms. Awake sets the titles, starts both App42
 * requests and enlarges the panel. Update shrinks the panel back each frame; when it reaches its
 * original scale, Update calls StartEvent, which measures the table, wires the buttons and reveals
 * the texts. The callbacks fill the static row lists that OnGUI reads every frame, while
 * scrollHandling moves scrollPosY within the bounds set by trimScollPosition. The X button, a
 * click outside the panel and the no-internet dialog all end in quitPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.social;
using System;

public class RankingPanel : MonoBehaviour, BasicButton.OnTouchListener {

	/// <summary>
	/// Record count passed to the global query in getRankGlobal.
	/// </summary>
	private const int MAX_RECORD_NUM = 100;
	/// <summary>
	/// topLeft and bottomRight are projected to screen space in StartEvent to give tableRect.
	/// </summary>
	public Transform topLeft;
	public Transform bottomRight;
	public GUIStyle textStyle;
	public Texture2D badgeIcon;

	public BasicButton btnGlobal, btnFriends, buttonX;
	public SpriteRenderer rendererGlobalTable, rendererFriendsTable;

	public GUIText textTitle, textGlobal, textFriends;

	/// <summary>
	/// Selects the list that OnGUI draws and that trimScollPosition measures; the panel opens on
	/// the global tab.
	/// </summary>
	private bool isCurrentlyGlobal = true;

	private Rect tableRect;
	/// <summary>
	/// One eighth of the table height, so eight rows fill the visible table.
	/// </summary>
	private float rowHeight;

	/// <summary>
	/// Pixel offset added to every row's y; it stays between the bound set by trimScollPosition and
	/// 0.
	/// </summary>
	private float scrollPosY;
	/// <summary>
	/// Fling speed in pixels per second, taken from the last moved touch; it decays in
	/// scrollHandling until it reaches zero.
	/// </summary>
	private float movingScrollDelta;
	private bool isScrolling;

	/// <summary>
	/// Static, so loaded rows outlive the panel. A reopened panel shows the previous global rows until a
	/// new response replaces them.
	/// </summary>
	private static List<NameRankLevel> nameAndRanksGlobals;
	private static List<NameRankLevel> nameAndRanksFriends;
	/// <summary>
	/// One table row holding the display name, ranking score and level.
	/// </summary>
	private struct NameRankLevel {
		public string name;
		public int rankScore;
		public int level;
		public NameRankLevel(string name, int rank, int level) {
			this.name = name;
			this.rankScore = rank;
			this.level = level;
		}
	}

	/// <summary>
	/// Children's GUITexts are hidden in Awake and shown again in StartEvent, so no text appears
	/// during the shrink.
	/// </summary>
	private GUIText[] guiTxts;
	private Vector3 originalScale;
	private ClickDialogOutside clickDialogOutside;
	/// <summary>
	/// Awake multiplies the scale by this factor, and Update shrinks it back to originalScale.
	/// </summary>
	private float animEnlargeScale = 1.1f;
	private bool animatingShrink = true;

	void Awake() {
		
		// init text
		textTitle.text = LocalizationText.GetText("HIGH SCORES");
		textGlobal.text = LocalizationText.GetText("Global");
		textFriends.text = LocalizationText.GetText("Friends");

		// The spinner shows only on the very first open, before either list exists; OnSuccess
		// or OnException stops it.
		if ((nameAndRanksGlobals == null) && (nameAndRanksFriends == null)) {
			Handheld.StartActivityIndicator();
		}

		// Both lists exist before the requests start, because the callbacks and OnGUI use them
		// without a null check.
		if (nameAndRanksGlobals == null) {
			nameAndRanksGlobals = new List<NameRankLevel>();
		}

		if (nameAndRanksFriends == null) {
			nameAndRanksFriends = new List<NameRankLevel>();
		}

		getRankGlobal();
		getRankFriend();

		// originalScale is taken before enlarging, because it is the target at which Update stops
		// shrinking.
		originalScale = transform.localScale;
		transform.localScale = transform.localScale * animEnlargeScale;

		// to set here since GetComponentsInChildren is disabled in OnDisable
		guiTxts = transform.GetComponentsInChildren<GUIText>();
		foreach (GUIText t in guiTxts) {
			t.gameObject.SetActive(false);
		}

		// A click outside the panel calls quitPanel.
		clickDialogOutside = GetComponent<ClickDialogOutside>();
		clickDialogOutside.clickDialogOutsideDelegate = quitPanel;
	}

	/// <summary>
	/// Runs once, from Update, when the shrink ends, so the markers are projected at the panel's
	/// final scale. WorldToScreenPoint counts y from the bottom while GUI counts from the top,
	/// hence Screen.height - y: with a 1920 px screen and the marker at y 1500, the table starts at
	/// GUI y 420. Abs makes width and height positive.
	/// </summary>
	void StartEvent() {

		// calc table border in screen coor
		var tableTopLeft = Camera.main.WorldToScreenPoint(topLeft.position);
		var tableBotRight = Camera.main.WorldToScreenPoint(bottomRight.position);

		// inverse y-coor
		tableRect = new Rect(tableTopLeft.x, Screen.height - tableTopLeft.y, 
		                     Mathf.Abs(tableBotRight.x - tableTopLeft.x), 
		                     Mathf.Abs(tableBotRight.y - tableTopLeft.y));

		// set row height
		rowHeight = tableRect.height / 8;

		// init buttons
		btnGlobal.listener = this;
		// Buttons get this panel as their listener only after the animation ends.
		btnFriends.listener = this;
		buttonX.listener = this;

		btnGlobal.resetRect();
		btnFriends.resetRect();
		buttonX.resetRect();

		foreach (GUIText t in guiTxts) {
			t.gameObject.SetActive(true);
		}

		clickDialogOutside.resetRect();
	}

	void Update () {
		// handles scrolling
		scrollHandling();

		// enlarge - shrink anim
		if (animatingShrink) {
			// Each frame subtracts Lerp(0, (5,5,0), deltaTime), which is 5 × deltaTime on x and y,
			// clamped to 5 because Lerp clamps t to 1. Starting from 1.1 times a scale of 1 at 60
			// fps, each frame removes about 0.083, so the shrink ends on the second frame.
			var tempScale = transform.localScale;
			var additionalScale = Vector3.zero;
			additionalScale -= Vector3.Lerp(new Vector3(0,0,0), new Vector3(5, 5, 0), Time.deltaTime);
			tempScale += additionalScale;
			transform.localScale = tempScale;
						
			// check if reached goal
			if (transform.localScale.x < originalScale.x) {
				// The overshoot snaps to originalScale, the animation stops and StartEvent runs
				// exactly once.
				transform.localScale = originalScale;
				animatingShrink = false;
				StartEvent();
			}
		}
	}

	/// <summary>
	/// A callback without the friend flag clears the global list and refills it in the order the
	/// server returns, so that order becomes the rank.
	/// </summary>
	void getRankGlobal() {
		GetStorageData data = new GetStorageData();
		data.setKeys();
		data.getBasicInfoInDescendingOrderOfRank(new GetBasicInfoInDescendingOrderOfRankCallBack(this), MAX_RECORD_NUM);

	}

	
	/// <summary>
	/// The player's own row at once; a player who connected Facebook then gets the friends of his
	/// linked account who play, each added as its record arrives.
	/// </summary>
	void getRankFriend() {
		BasicInfo basicInfo = BasicInfo.Instance;
		// The player's own row goes in first; each friend record later triggers a sort by score,
		// which places the own row among them.
		RankingPanel.nameAndRanksFriends.Clear();
		RankingPanel.nameAndRanksFriends.Add(new NameRankLevel(basicInfo.userName, basicInfo.rankingScore, basicInfo.level));
		if (basicInfo.fbId != BasicInfo.FBID_NULL) {
			FacebookUtilApp42 facebookUtil = new FacebookUtilApp42();
			facebookUtil.setKeys();
			facebookUtil.friendsCallBack = new GetFacebookFriendsCallBack(this);
		}
	}

	/// <summary>
	/// Makes one GetRecordByFbId request per friend in the reply, each with its own friend-flagged
	/// callback, so rows arrive one response at a time.
	/// </summary>
	private class GetFacebookFriendsCallBack : App42CallBack {

		private RankingPanel caller;

		public GetFacebookFriendsCallBack(RankingPanel caller) {
			this.caller = caller;
		}

		public void OnSuccess(object response) {
			GetStorageData data = new GetStorageData();
			data.setKeys();
			IList<Social.Friends> friendList = ((Social)response).GetFriendList();
			for (int i = 0; i < friendList.Count; i++) {
				data.GetRecordByFbId(friendList[i].GetId(), new GetBasicInfoInDescendingOrderOfRankCallBack(caller, true));
			}
		}

		// The friends' rows are left out; the player's own row stays.
		public void OnException(Exception ex) {
		}
	}

	private class GetBasicInfoInDescendingOrderOfRankCallBack : App42CallBack, BasicDialog.OnClickListener {

		private RankingPanel caller;
		// A friend's record (GetRecordByFbId) is added to the friends' rows, highest score first.
		private bool isFriend;
		
		public GetBasicInfoInDescendingOrderOfRankCallBack(RankingPanel caller, bool isFriend = false) {
			this.caller = caller;
			this.isFriend = isFriend;
		}
		
		/// <summary>
		/// The spinner stops on any success, whether the reply is global or a friend's record.
		/// </summary>
		public void OnSuccess(object response) {
			
			Handheld.StopActivityIndicator();

			if (!isFriend) RankingPanel.nameAndRanksGlobals.Clear();
			Storage obj = (Storage)response;
			IList<Storage.JSONDocument> jsonDocList = obj.GetJsonDocList();
			for (int i = 0; i < jsonDocList.Count; i++) {
				string json = jsonDocList[i].GetJsonDoc();

				JSONObject doc = new JSONObject(json);
				string _name = doc.getString("userName");
				// Names longer than 30 characters are cut to 30.
				if (_name.Length > 30) {
					_name = _name.Substring(0, 30);
				}

				// Score and level come as strings and are parsed with Convert.ToInt32; non-numeric
				// text throws FormatException.
				NameRankLevel temp = new NameRankLevel( _name,
				                                Convert.ToInt32(doc.getString("rankingScore")),
				                                Convert.ToInt32(doc.getString("level")));

				(isFriend ? RankingPanel.nameAndRanksFriends : RankingPanel.nameAndRanksGlobals).Add(temp);
			}
			if (isFriend) {
				// b is compared to a, giving descending order: scores 120 and 300 end up as 300
				// first.
				RankingPanel.nameAndRanksFriends.Sort((a, b) => b.rankScore.CompareTo(a.rankScore));
			}
		}
		
		
		public void OnException(Exception ex) {

			Handheld.StopActivityIndicator();
			App42Exception appEx = (App42Exception)ex;
			int app42ErrorCode = appEx.GetAppErrorCode();
			
			// Error code 0 shows a no-internet dialog whose button closes the panel; other codes
			// only stop the spinner.
			if (app42ErrorCode == 0) {
				GameObject dialogPrefab = Resources.Load("GUI/BasicDialog") as GameObject;
				
				GameObject temp = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				BasicDialog dialog = temp.GetComponent<BasicDialog>();		
				
				dialog.startSingleButtonDialogWithText(LocalizationText.GetText("no internet"), this);
			}
		}
		
		public void onDialogButtonClicked (int buttonNumber, int dialogId, GameObject dialog) {
			Destroy(dialog);
			caller.quitPanel();
		}
		
		public void onYesNoDialogNoClicked(int dialogId, GameObject dialog) {
			
		}
		
	}
	

	void scrollHandling() {

		isScrolling = false;

		// A one-finger move drags the list directly; lifting the finger or adding a second finger
		// stops the drag, but any fling continues.
		if (Input.touches.Length == 1) {

			Touch t = Input.touches[0];
		
			if (t.phase == TouchPhase.Moved) {
				// is scrolling
				isScrolling = true;

				var newScrollPos = scrollPosY;
				newScrollPos -= t.deltaPosition.y;
				newScrollPos = trimScollPosition(newScrollPos);
				scrollPosY = newScrollPos;

				// Pixels per second of the latest move.
				float delta = Input.touches[0].deltaPosition.y / Input.touches[0].deltaTime;
				movingScrollDelta = delta * 1.0f;

				// A fling starts only above 40% of the screen height per second, which is 768 px/s
				// on a 1920 px screen.
				if (Mathf.Abs(movingScrollDelta) <= Screen.height * 0.4f) {
					// not moving enough, no animation needed
					movingScrollDelta = 0;
				}
			}
		} 

		if (movingScrollDelta != 0) {
			// lerp
			var newScrollPos = scrollPosY;
			// Lerp(p, p - v, dt) gives p - v·dt, so the fling moves v pixels per second while dt
			// stays below 1.
			newScrollPos = Mathf.Lerp(newScrollPos, newScrollPos - movingScrollDelta, Time.deltaTime);

			var adjustedPos = trimScollPosition(newScrollPos);
			// If clamping changed the position, an end has been reached and the fling stops.
			if (newScrollPos != adjustedPos) {
				// hits the ends
				movingScrollDelta = 0;
			}
			
			newScrollPos = adjustedPos;
			scrollPosY = newScrollPos;
			
			// slow down
			float newDelta = 0;
			// Speed drops toward zero by 4% of the screen height each frame. With a 1920 px screen
			// that is 76.8 px/s per frame, so 1000 px/s falls to 1.6 after 13 frames and crosses
			// zero on the 14th, where the check below sets it to 0.
			float slowDownScroll = Screen.height * 0.04f;
			if (movingScrollDelta > 0) {
				newDelta = movingScrollDelta - slowDownScroll;
			} else {
				newDelta = movingScrollDelta - (-slowDownScroll);
			}
			
			// stop after slow down
			if ((newDelta >= 0 && movingScrollDelta <= 0) ||
			    (newDelta <= 0 && movingScrollDelta >= 0)) {
				movingScrollDelta = 0;
			} else {
				movingScrollDelta = newDelta;
			}
		}
	}

	/// <summary>
	/// The group is twice the table width, because the score and level labels start at
	/// tableRect.width. The rank shown is the list index + 1.
	/// </summary>
	void OnGUI() {
		// draw table
		GUI.BeginGroup(new Rect(tableRect.x, tableRect.y, tableRect.width * 2, tableRect.height));

		var nameAndRanks = isCurrentlyGlobal ? RankingPanel.nameAndRanksGlobals : RankingPanel.nameAndRanksFriends;
		for (int i = 0; i < nameAndRanks.Count; i++ ) {
			var item = nameAndRanks[i];
			drawTableRow(i + 1, item.name, item.rankScore, item.level, new Vector2(0, scrollPosY + i * rowHeight), rowHeight);
		}

		GUI.EndGroup();
	}

	void drawTableRow(int rank, string name, int points, int level, Vector2 startPos, float rowHeight) {
		GUI.Label(new Rect(startPos.x, startPos.y, 
		                   tableRect.width, rowHeight), rank.ToString(), textStyle);
		GUI.Label(new Rect(startPos.x + tableRect.width * 0.16f, startPos.y, 
		                   tableRect.width, rowHeight), name, textStyle);

		// The badge sits at 92% of the width, is 80% of the row height with a width of 0.7872 ×
		// its height, and is centred vertically.
		float badgeSizeRatio = 0.8f;
		float badgeHeight = rowHeight * badgeSizeRatio, badgeWidth = badgeHeight * 0.7872f;
		float badgePosY = startPos.y + (rowHeight - badgeHeight) * 0.5f;
		GUI.DrawTexture(new Rect(startPos.x + tableRect.width * 0.92f, badgePosY,
		                         badgeWidth, badgeHeight), badgeIcon);

		string ptString = points.ToString();
		GUI.Label(new Rect(startPos.x + tableRect.width, startPos.y, 
		                   tableRect.width, rowHeight), ptString, textStyle);

		// Score and level share one rect; the tabs push the level text to the right of the score.
		string lvString = "\t\t\t\t\t\tlv " + level;
		GUI.Label(new Rect(startPos.x + tableRect.width, startPos.y, 
		                   tableRect.width, rowHeight), lvString, textStyle);
	}

	/// <summary>
	/// Keeps scrollPosY within [-(rows-8)*rowHeight, 0] for the rows of the list shown, where 0 puts
	/// the first row at the top and the floor puts the last row at the bottom of the 8 rows the table
	/// shows; 8 rows or fewer don't scroll.
	/// </summary>
	float trimScollPosition(float scrollValue) {
		int rows = (isCurrentlyGlobal ? RankingPanel.nameAndRanksGlobals : RankingPanel.nameAndRanksFriends).Count;
		scrollValue = Mathf.Min(0, scrollValue);
		scrollValue = Mathf.Max(-Mathf.Max(0, rows - 8) * rowHeight, scrollValue);
		
		return scrollValue;
	}

	/// <summary>
	/// The tab just chosen shows its own rows from the first.
	/// </summary>
	void setTableData() {
		scrollPosY = 0;
	}

	/// <summary>
	/// A tab only switches when it changes; sorting order 33 brings the chosen table sprite in
	/// front of the other at 32, and the scroll resets to the top.
	/// </summary>
	public void onTouchUp(GameObject button, int buttonId) {
		switch (buttonId) {
			
		case (int)BUTTON_TYPE.X: {
			quitPanel();
			break;
		}
			
		case (int)BUTTON_TYPE.GLOBAL: {
			if (!isCurrentlyGlobal) {
				isCurrentlyGlobal = true;
				rendererGlobalTable.sortingOrder = 33;
				rendererFriendsTable.sortingOrder = 32;
				setTableData();
			}
			break;
		}
			
		case (int)BUTTON_TYPE.FRIENDS: {
			if (isCurrentlyGlobal) {
				isCurrentlyGlobal = false;
				rendererGlobalTable.sortingOrder = 32;
				rendererFriendsTable.sortingOrder = 33;
				setTableData();
			}
			break;
		}
		}
		
		// LoadAudio.Instance.load runs after every button, including X.
		LoadAudio.Instance.load();
	}

	public void onTouchDown(GameObject button, int buttonId) {
		
	}

	/// <summary>
	/// Clears hasDialog on the scene's IslandGM, then destroys the panel.
	/// </summary>
	private void quitPanel() {
		IslandGM islandGM = FindObjectOfType<IslandGM>();
		islandGM.hasDialog = false;

		Destroy(this.gameObject);
	}

}
