/*
 * Holds a spell id and a time, converting them to and from JSON under the keys spellId and time.
 */
using UnityEngine;
using System;

public class ManualAttack {

		public int spellId;
		public int time;

		public ManualAttack(int spellId, int time)
		{
				this.spellId = spellId;
				this.time = time;
		}
		public ManualAttack(JSONObject json)
		{
				// Values are read as strings, then parsed to int.
				this.spellId = Convert.ToInt32(json.getString("spellId"));
				this.time = Convert.ToInt32(json.getString("time"));
		}
		public JSONObject toJSON()
		{
				JSONObject json = new JSONObject();
				json.put("spellId", spellId);
				json.put("time", time);
				return json;
		}
}
