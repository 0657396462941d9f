/*
 * Stores everything needed to replay a battle: the attacker's construction, the defender's
 * constructions, each side's item delay times, and the hero and ability attacks as ManualAttack
 * entries. It can be built directly from those parts, or from a JSONObject with the keys toJSON
 * writes. ConstructionHelper handles the constructions, and each ManualAttack converts itself.
 * Delay times travel as six-decimal invariant-culture strings.
 */
using UnityEngine;
using System.Globalization;


public class BattleRecord
{
	public Construction attackerConstruction;
	public Construction[] defenderConstructions;
	public float[] attackerItemsDelayAttackTimes;
	public float[] defenderItemsDelayAttackTimes;
	public ManualAttack[] heroAttacks;
	public ManualAttack[] abilityAttacks;

	public BattleRecord(){

	}

	/// <summary>
	/// The arrays are stored by reference, so later changes to the caller's arrays show up in this
	/// record.
	/// </summary>
	public BattleRecord(Construction attackerConstruction, Construction[] defenderConstructions, 
	                    float[] attackerItemsDelayAttackTimes, float[] defenderItemsDelayAttackTimes, 
	                    ManualAttack[] heroAttacks, ManualAttack[] abilityAttacks){
		this.attackerConstruction = attackerConstruction;
		this.defenderConstructions = defenderConstructions;
		this.attackerItemsDelayAttackTimes = attackerItemsDelayAttackTimes;
		this.defenderItemsDelayAttackTimes = defenderItemsDelayAttackTimes;
		this.heroAttacks = heroAttacks;
		this.abilityAttacks = abilityAttacks;
	}

	public BattleRecord(JSONObject json){
		attackerConstruction = ConstructionHelper.constructionFromJSON(json.getJSONObject("attackerConstruction"));

		JSONArray defenderConstructions_json = json.getJSONArray ("defenderConstructions");
		// Each array is sized from its JSON count, so an empty JSON array gives an empty C# array
		// rather than null, which toJSON's Length loops can handle.
		defenderConstructions = new Construction[defenderConstructions_json.Count()];
		for(int i=0; i<defenderConstructions_json.length(); i++)
		{
			defenderConstructions[i] = ConstructionHelper.constructionFromJSON (defenderConstructions_json.get(i) as JSONObject);
		}

		JSONArray attackerItemsDelayAttackTimes_json = json.getJSONArray ("attackerItemsDelayAttackTimes");
		attackerItemsDelayAttackTimes = new float[attackerItemsDelayAttackTimes_json.Count ()];
		for(int i=0; i<attackerItemsDelayAttackTimes_json.Count(); i++)
		{
			// Each delay time must be stored as a string, read with the culture toJSON writes it in.
			attackerItemsDelayAttackTimes[i] = float.Parse( (string)attackerItemsDelayAttackTimes_json.get (i), CultureInfo.InvariantCulture);
		}

		JSONArray defenderItemsDelayAttackTimes_json = json.getJSONArray ("defenderItemsDelayAttackTimes");
		defenderItemsDelayAttackTimes = new float[defenderItemsDelayAttackTimes_json.Count ()];
		for(int i=0; i<defenderItemsDelayAttackTimes_json.Count(); i++)
		{
			// Parsed the same way as the attacker times; text that is not an invariant-culture
			// number makes float.Parse throw a FormatException.
			defenderItemsDelayAttackTimes[i] = float.Parse( (string)defenderItemsDelayAttackTimes_json.get (i), CultureInfo.InvariantCulture);
		}

		JSONArray heroAttacks_json = json.getJSONArray ("heroAttacks");
		heroAttacks = new ManualAttack[heroAttacks_json.Count()];
		for(int i=0; i<heroAttacks_json.Count(); i++)
		{
			// An entry that is not a JSONObject becomes null through the as cast before it reaches
			// the ManualAttack constructor.
			heroAttacks[i] = new ManualAttack( heroAttacks_json.get (i) as JSONObject);
		}

		JSONArray abilityAttacks_json = json.getJSONArray ("abilityAttacks");
		abilityAttacks = new ManualAttack[abilityAttacks_json.Count()];
		for(int i=0; i<abilityAttacks_json.Count(); i++)
		{
			abilityAttacks[i] = new ManualAttack( abilityAttacks_json.get (i) as JSONObject);
		}

	}

	/// <summary>
	/// Every array field must be non-null because each loop reads its Length, and a record made
	/// with the parameterless constructor has them all null until they are assigned.
	/// </summary>
	public JSONObject toJSON(){
		JSONObject json = new JSONObject ();
		json.put ("attackerConstruction", ConstructionHelper.constructionToJSON (attackerConstruction));

		JSONArray arrJson = new JSONArray();
		for (int i=0; i<defenderConstructions.Length; i++) {
			JSONObject child = ConstructionHelper.constructionToJSON(defenderConstructions[i]);
			arrJson.put (child);
		}
		json.put ("defenderConstructions", arrJson);

		JSONArray arr2Json = new JSONArray();
		for (int i=0; i<attackerItemsDelayAttackTimes.Length; i++) {
			// Six decimals: 1.5 becomes "1.500000", with a point whatever the device's culture.
			arr2Json.put (attackerItemsDelayAttackTimes[i].ToString("0.000000", CultureInfo.InvariantCulture));
		}
		json.put ("attackerItemsDelayAttackTimes", arr2Json);

		JSONArray arr3Json = new JSONArray();
		for (int i=0; i<defenderItemsDelayAttackTimes.Length; i++) {
			arr3Json.put (defenderItemsDelayAttackTimes[i].ToString("0.000000", CultureInfo.InvariantCulture));
		}
		json.put ("defenderItemsDelayAttackTimes", arr3Json);

		JSONArray arr4Json = new JSONArray();
		for (int i=0; i<heroAttacks.Length; i++) {
			// Each hero and ability entry serializes itself, matching the ManualAttack(JSONObject)
			// calls in the reading constructor.
			arr4Json.put (heroAttacks[i].toJSON());
		}
		json.put ("heroAttacks", arr4Json);

		JSONArray arr5Json = new JSONArray();
		for (int i=0; i<abilityAttacks.Length; i++) {
			arr5Json.put (abilityAttacks[i].toJSON());
		}
		json.put ("abilityAttacks", arr5Json);


		return json;
	}
}
