/*
 * Displays one achievement as a coloured block. Each property setter stores its value and at once
 * pushes it to the sprite, the star objects, the GUIText labels or the collect button, so
 * assigning a property is what updates the view. The reward label is rebuilt from both reward and
 * rewardIsGem whenever either one changes. The collect button's BasicButton is fetched in Start
 * and reset every frame. refreshAllGUITexts re-projects every attached
 * GUITextWorldToViewportPoint.
 */
using UnityEngine;

public class AchievementBlock : MonoBehaviour
{

	/// <summary>
	/// Colour codes accepted by the color setter; any other value is stored but leaves the sprite
	/// unchanged.
	/// </summary>
	public const int BLUE=1;
	public const int GREEN=2;
	public const int PURPLE=3;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	public Sprite blockBlue;
	public Sprite blockGreen;
	public Sprite blockPurple;

	public GUIText textTitle;
	public GUIText textDescription;
	public GUIText textReward;
	public GameObject btnCollect;

	BasicButton basicBtn;
	GUITextWorldToViewportPoint[] guiTextScript;

	private int _color=BLUE;
	public int color{
		get{
			return _color;
		}
		set{
			_color=value;
			switch (_color) {
			case BLUE:
				GetComponent<SpriteRenderer>().sprite=blockBlue;
				break;
			case GREEN:
				GetComponent<SpriteRenderer>().sprite=blockGreen;
				break;
			case PURPLE:
				GetComponent<SpriteRenderer>().sprite=blockPurple;
				break;
			}
		}
	}

	private int _starNumber;
	public int starNumber{
		get{
			return _starNumber;
		}
		set{
			_starNumber=value;
			// Values 0 to 3 show that many stars, filling from star1; any other value is stored
			// without changing which stars are active.
			switch (_starNumber) {
			case 0:
				star1.SetActive(false);
				star2.SetActive(false);
				star3.SetActive(false);
				break;
			case 1:
				star1.SetActive(true);
				star2.SetActive(false);
				star3.SetActive(false);
				break;
			case 2:
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(false);
				break;
			case 3:
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(true);
				break;
			}
		}
	}

	private string _title;
	public string title{
		get{
			return _title;
		}
		set{
			_title=value;
			textTitle.text=_title;
		}
	}

	private string _description;
	public string description{
		get{
			return _description;
		}
		set{
			_description=value;
			textDescription.text=_description;
		}
	}

	private int _reward;
	public int reward{
		get{
			return _reward;
		}
		set{
			_reward=value;
			updateReward();
		}
	}
	
	private bool _rewardIsGem;
	public bool rewardIsGem{
		get{
			return _rewardIsGem;
		}
		set{
			_rewardIsGem=value;
			updateReward();
		}
	}

	private bool _isCollected;
	public bool isCollected{
		get{
			return _isCollected;
		}
		set{
			_isCollected=value;
			// The collect button is visible only while isCollected is true.
			btnCollect.SetActive(_isCollected);
		}
	}

	void Awake(){
		// Collected once in Awake, so refreshAllGUITexts needs Awake to have run before it is
		// called.
		guiTextScript=transform.GetComponents<GUITextWorldToViewportPoint>();
	}

	// Use this for initialization
	void Start ()
	{
		basicBtn=btnCollect.GetComponent<BasicButton>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// basicBtn is assigned only in Start, so this relies on Start having run before the first
		// Update.
		basicBtn.resetRect();
	}

	public void refreshAllGUITexts(){
		foreach (GUITextWorldToViewportPoint textScript in guiTextScript){
			textScript.refreshPosition();
		}
	}

	private void updateReward(){
		// Example: reward 3000 with rewardIsGem false gives "3000 Golds", and reward 1 with
		// rewardIsGem true gives "1 Gem"; 0 or negative rewards get no plural s.
		string text=_reward.ToString()+" "+(_rewardIsGem==true? "Gem":"Gold")+(_reward>1? "s":string.Empty);
		textReward.text=text;
	}
}
