/*
 * Holds one attack between two accounts: who attacked whom, the outcome flags, a background type
 * and the full BattleRecord replay. One constructor builds a fresh record with both flags false
 * and no battle record; the other rebuilds it from a JSON object plus a separately supplied
 * creation time. toJSON writes the same keys back out but leaves out the creation time and tag.
 */
using UnityEngine;
using System;

public class AttackRecord
{
	public DateTime jsonCreatedtime;
	
	public string attackerAcctId;
	public string defenderAcctId;
	public string attackerName;
	public string defenderName;
	public bool defendSuccess;
	public bool isRevenged;
	public int bgType;
	public BattleRecord battleRecord;
	
	public string tag; // for temp use only. dont save this value to JSON.
	
	/*for new attack*/
	public AttackRecord(){
		
	}
	
	/*for new attack*/
	public AttackRecord(string attackerAcctId, string defenderAcctId, string attackerName, string defenderName, int bgType){
		this.attackerAcctId = attackerAcctId;
		this.defenderAcctId = defenderAcctId;
		this.attackerName = attackerName;
		this.defenderName = defenderName;
		this.defendSuccess = false;
		this.isRevenged = false;
		this.battleRecord = null;
		this.bgType = bgType;
	}
	
	/*for loaded data convert from JSON*/
	public AttackRecord(JSONObject json, string createdTime){
		// Parsed with Convert.ToDateTime, so the string must be in a date format the current
		// culture accepts.
		jsonCreatedtime = Convert.ToDateTime(createdTime);
		attackerAcctId = json.getString("attackerAcctId");
		defenderAcctId = json.getString("defenderAcctId");
		attackerName = json.getString("attackerName");
		defenderName = json.getString("defenderName");
		defendSuccess = json.getString("defendSuccess").Equals("true");
		isRevenged = json.getString("isRevenged").Equals("true");
		battleRecord = new BattleRecord(json.getJSONObject("battleRecord"));
		bgType = Convert.ToInt32(json.getString("bgType"));
	}
	
	public JSONObject toJSON(){
		JSONObject json = new JSONObject ();
		json.put ("attackerAcctId", attackerAcctId);
		json.put ("defenderAcctId", defenderAcctId);
		json.put ("attackerName", attackerName);
		json.put ("defenderName", defenderName);
		json.put ("defendSuccess", defendSuccess);
		json.put ("isRevenged", isRevenged);
		// battleRecord must be assigned before this is called, because the new-attack constructor
		// leaves it null and this line calls its toJSON.
		json.put ("battleRecord", battleRecord.toJSON());
		json.put ("bgType", bgType);
		return json;
	}
}
