/*
 * Builds both sides of a battle from the persistent data holder and starts it. The order in Start
 * matters: the round's data gives the background id, the background gives the floor height, and
 * character AI and car movement need the built teams. Each team is assembled inside its car
 * container, and team 2 is mirrored horizontally so the sides face each other.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSceneStart: MonoBehaviour {
	public GameObject carContainerP1;
	public GameObject carContainerP2;

	private BattleSceneGetData passData;
	private int bgId;
	private CharacterData[] cData1;
	private CharacterData[] cData2;
	public ConstructionBuilder cBuilder1;
	public ConstructionBuilder cBuilder2;

	private GameObject bgObj;

	[HideInInspector] public Hero hero1; 
	[HideInInspector] public Hero hero2;
	[HideInInspector] public int hero1CharType; 
	[HideInInspector] public int hero2CharType;

	/// <summary>
	/// One entry per p1- or p2-tagged character in build order, filled only in a live battle.
	/// </summary>
	public List<float> attackRandomStartDelayP1;
	public List<float> attackRandomStartDelayP2; 

	public float[] replayAttackerItemsDelayAttackTimes;
	public float[] replayDefenderItemsDelayAttackTimes;
	/// <summary>
	/// Each advances once per tagged character of its team, so replay arrays must list delays in
	/// that same build order.
	/// </summary>
	private int replayAttackerItemsDelayAttackTimesIndex;
	private int replayDefenderItemsDelayAttackTimesIndex;

	private void Awake(){
		attackRandomStartDelayP1 = new List<float>();
		attackRandomStartDelayP2 = new List<float>();
	}

	private void Start () {
		setPassedData();
		bgObj = setBackgroundObject();
		initConstructionsFromCharacterData();
		carContainersAdjustYPositionWithBg();

		startAIAction(carContainerP1);
		startAIAction(carContainerP2);

		CarMoveHandler carMoveHandler = GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>();
		carMoveHandler.carContainer1 = carContainerP1.transform;
		carMoveHandler.carContainer2 = carContainerP2.transform;
		// Stopping first leaves only one movement coroutine running. startHandler then takes the
		// containers' current positions, already set on the floor, as the limits the cars are
		// pushed back to.
		carMoveHandler.stopHandler();
		carMoveHandler.startHandler();
	}

	private void setPassedData(){
		GameObject obj = GameObject.Find("_Pass Data To Battle Scene");
		passData = obj.GetComponent<BattleSceneGetData>();
		bgId = FightPointState.getBgTypeFromFightPointId(passData.fightPointState.id);

		// Round 1 uses the a arrays. Round 2 uses the b array for each side, falling back to the a
		// array when b is null. No other round number is handled.
		if(passData.battleNumber == 1){
			cData1 = passData.cData1a;
			cData2 = passData.cData2a;
		}else if(passData.battleNumber == 2){
			cData1 = (passData.cData1b == null) ? passData.cData1a : passData.cData1b;
			cData2 = (passData.cData2b == null) ? passData.cData2a : passData.cData2b;
		}

		if(passData.isReplay){
			replayAttackerItemsDelayAttackTimes = passData.attackRecord.battleRecord.attackerItemsDelayAttackTimes;
			replayDefenderItemsDelayAttackTimes = passData.attackRecord.battleRecord.defenderItemsDelayAttackTimes;
		}
	}

	private void initConstructionsFromCharacterData(){
		cBuilder1.startWithCarContainer(carContainerP1);
		this.buildConstructionFromData(carContainerP1, cBuilder1, cData1, "p1");

		cBuilder2.startWithCarContainer(carContainerP2);
		this.buildConstructionFromData(carContainerP2, cBuilder2, cData2, "p2");
	}

	private void buildConstructionFromData(GameObject carContainer, ConstructionBuilder cBuilder, CharacterData[] cDatas, string teamTag){
		for(int i=0; i<cDatas.Length; i++){
			CharacterData cData = cDatas[i];
			bool isCar = false;
			int charType = cData.characterType;
			if(CharacterData.isCar(charType)){
				isCar = true;
			} 

			GameObject objChar;
			if(isCar){
				objChar = cBuilder.replaceCar(charType);

				// Cars get car1 or car2 tags, not the team tag, so the stat and delay block below
				// skips them.
				objChar.tag = (teamTag == "p1") ? "car1": "car2";

				GameObject carHandler = GameObject.Find("_CarHandler");
				CarCrashHandler carCrashHandler = carHandler.GetComponent<CarCrashHandler>();
				if(teamTag == "p1")
					carCrashHandler.frontCheckCar1 = objChar.transform.Find("front check");
				else
					carCrashHandler.frontCheckCar2 = objChar.transform.Find("front check");
			}else{
				objChar = cBuilder.addCharacterFaceInLocalPosition(charType, cData.position, cData.rotationZ);
				// Each BRICK5 adds one turbo to its team's car, which recomputes both cars'
				// accelerations.
				if(charType == CharacterType.BRICK5)
					GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>().addTurboNumber(teamTag == "p1");
				if(CharacterData.isHero(charType)){
					if(teamTag == "p1") {
						hero1 = objChar.GetComponent<Hero>();
						hero1CharType = charType;
					}else{
						hero2 = objChar.GetComponent<Hero>();
						hero2CharType = charType;
					}
				}
			}

			if(objChar.tag == "p1" || objChar.tag == "p2"){
				objChar.layer = LayerMask.NameToLayer(teamTag);
				CharacterBasic cb = objChar.GetComponent<CharacterBasic>();
				cb.setTag(teamTag);
				cb.hp = cData.hp;
				cb.dmg = cData.dmg;
				cb.walkSpeed = cData.moveSpeed;

				// A live battle keeps the prefab's delay and records it, while a replay overwrites
				// it with the stored delay.
				if(!passData.isReplay){
					if(teamTag == "p1"){
						attackRandomStartDelayP1.Add(cb.attackRandomStartDelay);
					}else if(teamTag == "p2"){
						attackRandomStartDelayP2.Add(cb.attackRandomStartDelay);
					}
				}else{
					if(teamTag == "p1"){
						cb.attackRandomStartDelay = this.replayAttackerItemsDelayAttackTimes[replayAttackerItemsDelayAttackTimesIndex];
						replayAttackerItemsDelayAttackTimesIndex ++;
					}else if(teamTag == "p2"){
						cb.attackRandomStartDelay = this.replayDefenderItemsDelayAttackTimes[replayDefenderItemsDelayAttackTimesIndex];
						replayDefenderItemsDelayAttackTimesIndex ++;
					}
				}
			}

			if(CharacterData.isBrick(charType) || CharacterData.isCore(charType)){//if tag is changed, this means set the tag, the recreation construction  would want to use the tag
				objChar.layer = LayerMask.NameToLayer("Default");
			}
		}//end for

		//rotate behind team's construction if it is team 2
		if(teamTag == "p2"){
			Transform containerTransform = carContainer.transform; 
			int childCount = containerTransform.childCount;
			// A child at local x 2 ends at x -2, and y and z keep their values.
			for(int i = 0; i < childCount; i++){
				Transform child = containerTransform.GetChild(i);
				Vector3 childPos = child.localPosition;
				childPos.x *= -1;
				child.localPosition = childPos;
			}

			Transform carTransform = cBuilder.theCar.transform;
			Vector3 carScale = carTransform.localScale;
			// Negating the car's x scale mirrors the car itself, for example turning 1 into -1.
			carScale.x = carScale.x * -1;
			carTransform.localScale = carScale;
		}
	}
		
	private void carContainersAdjustYPositionWithBg(){
		Transform bgBotTransform = bgObj.transform.Find("wallBot");
		BoxCollider2D bgBotCollider2D = bgBotTransform.GetComponent<BoxCollider2D>();
		// This is the top edge of the floor collider: its centre y plus half its height. A wall at
		// y -4 with height 1 gives -3.5. Collider offset and scale are not included.
		float bgBotY = bgBotTransform.transform.position.y + (bgBotCollider2D.size.y / 2);

		Vector3 pos = carContainerP1.transform.position;
		pos.y = bgBotY;
		carContainerP1.transform.position = pos;

		pos = carContainerP2.transform.position;
		pos.y = bgBotY;
		carContainerP2.transform.position = pos;
	}

	private void startAIAction(GameObject carContainer){
		Transform trans = carContainer.transform;
		int childCount = trans.childCount;
		for(int i=0; i<childCount; i++){
			Transform t = trans.GetChild(i);
			// Only direct children with a team tag and a CharacterBasic start AI. Cars are tagged
			// car1 or car2, so they are skipped.
			if(t.tag == "p1" || t.tag == "p2"){
				CharacterBasic charBasic = t.GetComponent<CharacterBasic>();
				if(charBasic){
					charBasic.startAIAction();
				}
			}
		}
	}

	private GameObject setBackgroundObject(){
		// The prefab is chosen by the background type derived from the fight point id and is
		// placed at the world origin.
		string sceneBgResourcePath = BgType.getResourceFileName(bgId);
		GameObject obj = Resources.Load(sceneBgResourcePath) as GameObject;
		return Instantiate(obj, Vector2.zero, Quaternion.identity) as GameObject;
	}
}
