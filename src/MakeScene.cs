/*
 * Builds a battle scene when the component starts. Start fills three hard-coded character records
 * and passes them with a car type to setTeam1, then calls play. setTeam1 stores the car id and the
 * records, then instantiates the car and the characters from Resources prefabs under a team box.
 * play has to run after the team is built: it loads the background, moves the team box onto the
 * top of the background's wallBot collider, and starts AI on the tagged children.
 */
using UnityEngine;

public class MakeScene : MonoBehaviour {

	/// <summary>
	/// Set by play and read by setBackgroundObject to choose the background prefab.
	/// </summary>
	private int bgId;
	private int carP1;
	private int carP2;
	/// <summary>
	/// Assigned by setTeam1 before setCharacters iterates it.
	/// </summary>
	private CharacterData[] cDataP1;
	private CharacterData[] cDataP2;
	public GameObject teamBoxP1;		//вся комаанда 1-го игрока
	public GameObject teamBoxP2;		

	void Start () 
	{

		// These positions are local to the team box and are applied in setCharacters.
		CharacterData[] charIds = new CharacterData[3];
			charIds[0] = new CharacterData(112, 30, 2, 7, 7, 7, 7, 0);
			charIds[0].position = new Vector2(0, 20);
			charIds[0].rotationZ = 0;
			charIds[1] = new CharacterData(302, 50, 2, 7, 7, 7, 7, 0);
			charIds[1].position = new Vector2(0, 10);
			charIds[1].rotationZ = 0;
			charIds[2] = new CharacterData(110, 50, 2, 7, 7, 7, 7, 0);
			charIds[2].position = new Vector2(0, 30);
			charIds[2].rotationZ = 0;
		setTeam1(CarType.CAR1, charIds);
		play(1);

	}

	public void setTeam1(int carId, CharacterData[] charDatas)
	{
			carP1 = carId;
			cDataP1 = charDatas;
			setCar(1);
			setCharacters(1);
	}




	public void play(int bgType)
	{
			bgId = bgType;

			GameObject bg = setBackgroundObject();
			Transform wallBot = bg.transform.Find("wallBot");
			BoxCollider2D wallBotCollider = wallBot.GetComponent<BoxCollider2D>();
			// The collider's centre y plus half its height gives the wall's top edge. For example,
			// a centre at -4 with height 2 puts the team box at y = -3.
			float yPosition = wallBotCollider.transform.position.y + wallBotCollider.size.y/2;
			float xPosition = 0;
			teamBoxP1.transform.position = new Vector3(xPosition, yPosition);

			int max = teamBoxP1.transform.childCount;
			for(int i = 0 ; i < max ; i ++)
			{
					Transform p1 = teamBoxP1.transform.GetChild(i);
					// Children without one of these tags, or without a CharacterBasic, get no AI
					// start.
					if(p1.tag == "p1" || p1.tag == "p2" )
					{
							CharacterBasic cd = p1.GetComponent<CharacterBasic>();
							if(cd)
							{
								cd.startAIAction();
							}
					}
			}
	}
	
	
	private GameObject setBackgroundObject()
	{
		string bgFileName = BgType.getResourceFileName(bgId);
		GameObject original = Resources.Load(bgFileName) as GameObject;
		GameObject bg = Instantiate(original, Vector2.zero, Quaternion.identity) as GameObject;
		return bg;
	}
	private GameObject setCar(int team)
	{
			string carFileName = CarType.getResourceFileName(team == 1 ? carP1 : carP2);
			GameObject original = Resources.Load(carFileName) as GameObject;
			GameObject car = Instantiate(original) as GameObject;

			car.transform.parent = teamBoxP1.transform;
			Vector2 position = Vector2.zero;
			BoxCollider2D collider = car.GetComponent<BoxCollider2D>();
			// Half the collider height puts the car's bottom at the team box origin, when the
			// collider has no offset.
			position.y = collider.size.y/2;
			car.transform.localPosition = position;

			return car;
	}

	private void setCharacters(int team)
	{
		GameObject teamBox = team == 1 ? teamBoxP1 : teamBoxP2;


			foreach(CharacterData cd in cDataP1) 
			{
					string characterFileName = CharacterType.getResourceFileName(cd.characterType);
					GameObject original = Resources.Load(characterFileName) as GameObject;
					GameObject character = Instantiate(original) as GameObject;
					character.transform.parent = teamBox.transform;
					character.layer = LayerMask.NameToLayer(team == 1 ? "p1" : "p2");
					
					CharacterBasic data = character.GetComponent<CharacterBasic>();
					data.transform.localPosition = cd.position;
					data.transform.rotation = Quaternion.Euler(0, 0, cd.rotationZ );
					data.setTag(team == 1 ? "p1" : "p2");
					data.hp = cd.hp;
					data.dmg = cd.dmg;
					data.attackSpeed = cd.attackSpeed;
					data.walkSpeed = cd.moveSpeed;

					// Types 301 to 307 get the Default layer, which replaces the team layer set
					// above.
					if(cd.characterType >= 301 && cd.characterType <= 307)
					character.layer = LayerMask.NameToLayer("Default");
			}
		
	}



}
