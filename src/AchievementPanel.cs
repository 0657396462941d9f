/*
 * Shows a horizontally scrolling row of achievement blocks with a close button. Awake measures the
 * camera's world-space edges and fills the achievements array. Start pins the close button to the
 * right edge, creates one block per achievement from a Resources prefab, fills it in and works out
 * the scroll range. Update turns a one-finger drag into a clamped scroll offset, and
 * refreshBlocksPosition lays the blocks out from that offset, activating only those near the
 * screen. Button releases come back through onTouchUp, where id -11 closes the panel.
 */
using UnityEngine;

public class AchievementPanel : MonoBehaviour, BasicButton.OnTouchListener
{

	public BasicButton btnX;
	public Achievement[] achievements;

	Transform[] blocks;

	float leftMost;
	float rightMost;
	float margin=0.40f;

	float scrollPosMin;
	float scrollPosMax;
	float scrollPos;
	float movingScrollDelta;
	bool isScrolling;

	void Awake(){
		Vector3 rightTop = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 0));
		// The left edge is taken as the mirror of the right edge around x = 0.
		leftMost = -rightTop.x;
		rightMost = rightTop.x;

		achievements=new Achievement[]{
			new Achievement("Assasiner","Killed"," 1000 enemies",0,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",3,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",3,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",3,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",2,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",0,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",1,3000,false,false),
			new Achievement("Assasiner","Killed"," 1000 enemies",2,3000,false,false)
		};
	}

	// Use this for initialization
	void Start ()
	{
		btnX.listener=this;
		Vector3 xPos=btnX.transform.position;
		// Puts the close button's centre half its width plus 0.1 world units inside the right
		// edge.
		xPos.x=rightMost-((btnX.GetComponent<SpriteRenderer>()).bounds.size.x*0.5f)-0.1f;
		btnX.transform.position=xPos;
		btnX.GetComponent<BasicButton>().resetRect();

		blocks=new Transform[achievements.Length];
		GameObject blockPrefab=Resources.Load("GUI/Achievement Block") as GameObject;
		for (int i=0;i<blocks.Length;i++){
			GameObject blockObj=Instantiate(blockPrefab) as GameObject;
			blockObj.transform.parent=transform;
			blockObj.transform.localPosition=Vector3.zero;
			AchievementBlock block=blockObj.GetComponent<AchievementBlock>();
			
			// Colours cycle by index: i = 4 gives 4 % 3 = 1, which maps to GREEN.
			int color=i;
			if (color>=3){
				color=color%3;
			}
			switch(color){
			case 0:
				color=AchievementBlock.BLUE;
				break;
			case 1:
				color=AchievementBlock.GREEN;
				break;
			case 2:
				color=AchievementBlock.PURPLE;
				break;
			}

			block.color=color;
			block.starNumber=achievements[i].star;
			block.title=achievements[i].title;
			block.description=achievements[i].description1+"\n"+achievements[i].description2;
			block.reward=achievements[i].reward;
			block.rewardIsGem=achievements[i].rewardIsGem;
			BasicButton basicButton=blockObj.transform.Find("button").GetComponent<BasicButton>();
			basicButton.listener=this;
			// The block index becomes the button id, so the collect buttons report ids 0 to n-1 to
			// onTouchUp.
			basicButton.id=i;
			// Blocks start inactive; refreshBlocksPosition activates the ones that fall on screen.
			blockObj.SetActive(false);
			blocks[i]=blockObj.transform;
		}
		refreshBlocksPosition();

		scrollPosMax=0;
		// The range runs from 0 down to minus the overflow of the row past the screen. Example: 8
		// blocks 2 units wide with 0.4 margins on a 10-unit-wide view give 16 + 3.2 - 10 = 9.2, so
		// scrollPosMin is -9.2.
		scrollPosMin=blockPrefab.GetComponent<SpriteRenderer>().bounds.size.x*blocks.Length+margin*blocks.Length-Mathf.Abs(rightMost*2f);
		scrollPosMin=-scrollPosMin;
	}

	void refreshBlocksPosition(){

		for (int i=0;i<blocks.Length;i++){
			Transform b=blocks[i];
			float blockWidth=b.GetComponent<SpriteRenderer>().bounds.size.x;
			float blockHalfWidth=blockWidth*0.5f;
			Vector3 pos=b.position;
			// Block i sits i slots of width plus margin from the left edge, shifted by scrollPos.
			// Example: width 2, margin 0.4, leftMost -5, i = 2 and scrollPos -1 give 4.8 - 5 + 1 -
			// 1 = -0.2.
			pos.x=(i*(margin+blockWidth))+leftMost+blockHalfWidth+scrollPos;
			
			// A block stays active while its centre is no more than half a width past either edge;
			// blocks outside that band are deactivated and keep their old position.
			if (pos.x>=leftMost-blockHalfWidth
			    && pos.x<=rightMost+blockHalfWidth){
				b.gameObject.SetActive(true);
				b.position=pos;
			}else{
				b.gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		isScrolling=false;
		if (Input.touches.Length == 1){
			Touch touch=Input.touches[0];
			if (touch.phase==TouchPhase.Moved){
				isScrolling=true;
				float scrollDelta=touch.deltaPosition.x*3f;
				//do scroll
				scrollPos+=Mathf.Lerp(0f, scrollDelta, Time.deltaTime);
				scrollPos=Mathf.Clamp(scrollPos,scrollPosMin,scrollPosMax);
			}
		}

		if (isScrolling){
			//refresh all achievement blocks
			refreshBlocksPosition();
		}
	}

	public void onTouchUp (GameObject button, int buttonId)
	{
		switch(buttonId){
		case -11:
			//quit button
			quitPanel();
			break;
		default:
			//collect buttons
			break;
		}
		// Runs on every button release, whatever its id.
		Singleton<LoadAudio>.Instance.load();
	}
	
	public void onTouchDown (GameObject button, int buttonId)
	{}

	void quitPanel ()
	{
		IslandGM islandGM=FindObjectOfType (typeof(IslandGM)) as IslandGM;
		// Clears hasDialog on the scene's IslandGM, then destroys the panel along with the blocks
		// parented to it.
		islandGM.hasDialog=false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Plain data for one achievement. When shown, description1 and description2 are joined with a
	/// newline, and star feeds AchievementBlock.starNumber.
	/// </summary>
	public class Achievement
	{
		public string title;
		public string description1;
		public string description2;
		public int star;
		public int reward;
		public bool rewardIsGem;
		public bool canBeCollected;
		
		public Achievement (string title,string description1, string description2,int star,int reward, bool rewardIsGem, bool canBeCollected)
		{	
			this.title=title;
			this.description1=description1;
			this.description2=description2;
			this.star=star;
			this.reward=reward;
			this.rewardIsGem=rewardIsGem;
			this.canBeCollected=canBeCollected;
		}
	}
}
