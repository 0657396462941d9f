/*
 * Spawns the battle effect for a chosen ability and checks whether the player can afford one.
 * castAbility picks one of five prefabs by ability type, instantiates it, and tells the spawned
 * component which side cast it. Meteor showers also get per-meteor damage from AbilityData, using
 * the type and the player's BasicInfo level. hasEnoughGemForAbility compares gems held with the
 * cost that AbilityData gives for the same type and level.
 */
using UnityEngine;

public class AbilityCast : MonoBehaviour
{
	[HideInInspector]
	public BattleSceneGetData passedData;
	
	public GameObject prefabMeteorShower;
	public GameObject prefabSnowBlowing;
	public GameObject prefabCupid;
	public GameObject prefabFish;
    public GameObject prefabGoldWall;
	
	void Awake()
	{
		// Needs a scene object with exactly this name that carries a BattleSceneGetData component.
		GameObject go = GameObject.Find("_Pass Data To Battle Scene");
		passedData = go.GetComponent<BattleSceneGetData>();
	}
	
	public void castAbility(int abilityType, bool isPlayerSide)
	{
		GameObject prefab = null;
		GameObject instantiated = null;
		// Only types 1 to 5 are handled. Any other value matches no case, so nothing is spawned
		// and the method returns quietly.
		switch(abilityType)
		{
		case 1:
			prefab = prefabMeteorShower;
			
			instantiated = Instantiate(prefab) as GameObject;
			// The opponent's shower is mirrored across x = 0, so a prefab placed at x = 4 appears
			// at x = -4.
			if(!isPlayerSide)
			{
				Vector3 pos = instantiated.transform.position;
				pos.x *= -1;
				instantiated.transform.position = pos;
			}
			
			Meteor[] meteors = instantiated.GetComponentsInChildren<Meteor>();
			foreach(Meteor meteor in meteors)
			{
				// Each meteor gets its own AbilityData lookup, all with the same type and level,
				// so every meteor in one shower deals the same damage.
				meteor.dmg = new AbilityData().demage(abilityType, Singleton<BasicInfo>.Instance.level);
				meteor.setPlayerSide(isPlayerSide);
			}
			break;
			
		case 2:
			prefab = prefabSnowBlowing;
			
			instantiated = Instantiate(prefab) as GameObject;
			BlowingCloud bc = instantiated.GetComponent<BlowingCloud>();
			bc.isPlayerSide = isPlayerSide;
			break;
			
		case 3:
			prefab = prefabCupid;
			
			instantiated = Instantiate(prefab) as GameObject;
			Cupid c = instantiated.GetComponent<Cupid>();
			c.isPlayerSide = isPlayerSide;
			break;
			
		case 4:
			prefab = prefabFish;
			
			instantiated = Instantiate(prefab) as GameObject;
			GoldFish gf = instantiated.GetComponent<GoldFish>();
			gf.isPlayerSide = isPlayerSide;
			break;

        case 5:
            prefab = prefabGoldWall;

            instantiated = Instantiate(prefab) as GameObject;
            GoldenWall gw = instantiated.GetComponent<GoldenWall>();
            gw.isPlayerSide = isPlayerSide;
            break;
		}
	}

	public bool hasEnoughGemForAbility(int abilityType)
	{
		int curGem = OwnedMoney.getInstance().gem;
		// The comparison is inclusive, so holding exactly the required gems is enough.
		return curGem >= new AbilityData().gemNeeded(abilityType, Singleton<BasicInfo>.Instance.level);
	}
}
