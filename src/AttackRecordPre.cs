/*
 * Captures one PvP attack for transfer: sender and receiver ids, the attacker's construction, the
 * defender's constructions, two lists of item delay times, and the hero spells cast with their
 * timing. generatePVPDataJSON flattens all of it into a JSONObject and writes every float as a
 * four-decimal invariant-culture string. setDataByJSON reads those keys back and parses the
 * strings with the same culture. The nested HeroAttack pairs a spell id with seconds from battle
 * start and goes through the two private helpers in each direction.
 */
using UnityEngine;
using System;
using System.Globalization;


public class AttackRecordPre
{
	public class HeroAttack{
		public int heroSpellId;
		public float attackTimeFromStart;
		
		public HeroAttack (int heroSpellId, float attackTimeFromStart)
		{
			this.heroSpellId = heroSpellId;
			this.attackTimeFromStart = attackTimeFromStart;
		}
		
		public HeroAttack ()
		{
			
		}
	}
	//for record
	public string time;
	public bool read;
	public string fromDeviceId;
	public string fromFbId;
	public string toDeviceId;
	public Construction fromConstruction;
	public Construction[] toConstructions; //in case of CRB, it will only have one battle ground
	public float[] itemsDelayAttackTimes1; //from attacker
	public float[] itemsDelayAttackTimes2; //from defender
	public HeroAttack[] heroAttacks;
	
	/// <summary>
	/// All four arrays must be non-null, since each loop reads its Length; an empty array produces
	/// an empty JSON array.
	/// </summary>
	public JSONObject generatePVPDataJSON ()
	{
		JSONObject data = new JSONObject ();
		data.put("time", time);
		data.put("read", read);
		data.put ("fromDeviceId", fromDeviceId);
		data.put("fromFbId", fromFbId);
		data.put ("toDeviceId", toDeviceId);
		data.put ("fromConstruction", ConstructionHelper.constructionToJSON (fromConstruction));
		JSONArray jsonArr = new JSONArray ();
		for (int i=0; i<toConstructions.Length; i++) {
			JSONObject child = ConstructionHelper.constructionToJSON (toConstructions [i]);
			jsonArr.put (child);
		}
		data.put ("toConstructions", jsonArr);
		
		JSONArray timeJsonArr1 = new JSONArray();
		for (int i=0; i<itemsDelayAttackTimes1.Length; i++) {
			// Fixed four decimals in the invariant culture: 1.5f becomes "1.5000", with a point on
			// any device, so float.Parse in setDataByJSON can read it back; digits past the fourth
			// decimal are rounded away.
			timeJsonArr1.put (itemsDelayAttackTimes1[i].ToString("0.0000", CultureInfo.InvariantCulture));
		}
		data.put ("itemsDelayAttackTimes1", timeJsonArr1);

		JSONArray timeJsonArr2 = new JSONArray();
		for (int i=0; i<itemsDelayAttackTimes2.Length; i++) {
			timeJsonArr2.put (itemsDelayAttackTimes2[i].ToString("0.0000", CultureInfo.InvariantCulture));
		}
		data.put ("itemsDelayAttackTimes2", timeJsonArr2);

		//hero
		JSONArray heroAttackJsonArr = new JSONArray ();
		for (int i=0; i<heroAttacks.Length; i++) {
			heroAttackJsonArr.put (generateHeroAttackJSON(heroAttacks[i]));
		}
		data.put ("heroAttacks", heroAttackJsonArr);

		return data;
	}

	private JSONObject generateHeroAttackJSON(HeroAttack heroAttack){
		JSONObject heroAttackJson = new JSONObject ();
		heroAttackJson.put("heroSpellId", heroAttack.heroSpellId);
		// Stored as a string for the same reason as the delay times, and getHeroAttackFromJSON
		// parses it back with the same culture.
		heroAttackJson.put ("attackTimeFromStart", heroAttack.attackTimeFromStart.ToString("0.0000", CultureInfo.InvariantCulture));
		return heroAttackJson;
	}

	private HeroAttack getHeroAttackFromJSON(JSONObject json){
		HeroAttack heroAttack = new HeroAttack(json.getInt("heroSpellId"), float.Parse( json.getString("attackTimeFromStart"), CultureInfo.InvariantCulture )  ); 
		return heroAttack;
	}
	
	public void setDataByJSON (JSONObject json)
	{
		fromDeviceId = json.getString ("fromDeviceId");
		fromFbId = json.getString ("fromFbId");
		toDeviceId = json.getString ("toDeviceId");
		fromConstruction = ConstructionHelper.constructionFromJSON (json.getJSONObject ("fromConstruction"));
		JSONArray jsonArr = json.getJSONArray ("toConstructions");
		// Each array is sized from the JSON count before it is filled, so it holds exactly as many
		// entries as were serialized.
		toConstructions = new Construction[jsonArr.Count()];
		for(int i=0; i< jsonArr.length(); i++)
		{
			// An element that is not a JSONObject becomes null through the as cast before it is
			// handed to constructionFromJSON.
			toConstructions [i] = ConstructionHelper.constructionFromJSON (jsonArr.get(i) as JSONObject);
		}
		
		JSONArray timeJsonArr1 = json.getJSONArray ("itemsDelayAttackTimes1");
		itemsDelayAttackTimes1 = new float[timeJsonArr1.Count ()];
		for(int i=0; i<timeJsonArr1.Count(); i++)
		{
			// The string cast requires each element to have been written as a string, which is how
			// generatePVPDataJSON writes them.
			itemsDelayAttackTimes1[i] = float.Parse( (string)timeJsonArr1.get (i), CultureInfo.InvariantCulture);
		}

		JSONArray timeJsonArr2 = json.getJSONArray ("itemsDelayAttackTimes2");
		itemsDelayAttackTimes2 = new float[timeJsonArr2.Count ()];
		for(int i=0; i<timeJsonArr2.Count(); i++)
		{
			itemsDelayAttackTimes2[i] = float.Parse( (string)timeJsonArr2.get (i), CultureInfo.InvariantCulture);
		}

		//hero
		JSONArray heroAttackJsonArr = json.getJSONArray ("heroAttacks");
		heroAttacks = new HeroAttack[heroAttackJsonArr.Count ()];
		for(int i=0; i<heroAttackJsonArr.Count(); i++)
		{
			heroAttacks[i] = getHeroAttackFromJSON( heroAttackJsonArr.get(i) as JSONObject);
		}
	}
	
	public static string getCurrentUTCTime ()
	{
		DateTime date = DateTime.Now;
		string time = "todo later";
		return time;
	}
}
