/*
 * Stores one fight point's saved state and converts it to and from JSON. The static helpers split
 * the packed id back into its background type and point. toJSON writes the same keys that the
 * JSONObject constructor reads, with an empty string standing for "no holder". The copy
 * constructor also copies the holder, so a copy and its source share no object.
 */
using System;

/// <summary>
/// The stored state of one fight point: its id (bgType * 1000 + point), how often the player won it, and
/// whether the AI or another player (RealMan) holds it.
/// </summary>
public class FightPointState
{
	/// <summary>
	/// Packed, so the point must stay below 1000 for the helpers to split it back; e.g. point 5 on
	/// background 3 is 3005.
	/// </summary>
	public int id;
	public int winNumber;
	public bool isAI;
	public RealMan realManData;

	public FightPointState(int id, int winNumber, bool isAI, RealMan realManData)
	{
		this.id = id;
		this.winNumber = winNumber;
		this.isAI = isAI;
		this.realManData = realManData;
	}

	public FightPointState(FightPointState other)
	{
		this.id = other.id;
		this.winNumber = other.winNumber;
		this.isAI = other.isAI;
		// A new RealMan is built, so changing the copy's holder leaves the original's untouched.
		this.realManData = (other.realManData == null) ? null : new RealMan(other.realManData.acctId, other.realManData.name, other.realManData.level, other.realManData.fbId, other.realManData.goldReward, other.realManData.rankScore);
	}

	public FightPointState(JSONObject json)
	{
		// Every field is read as text and converted; Convert.ToInt32 throws a FormatException when
		// the text isn't a number.
		this.id = Convert.ToInt32(json.getString("id"));
		this.winNumber = Convert.ToInt32(json.getString("winNumber"));
		// Only the exact text "true" counts; anything else, including "True", gives false.
		this.isAI = json.getString("isAI").Equals("true");
		// An empty string here, which toJSON writes when no player holds the point, leaves
		// realManData null.
		if (json.getString("realManData").Length > 0)
		{
			JSONObject realMan = json.getJSONObject("realManData");
			this.realManData = new RealMan(realMan.getString("acctId"), realMan.getString("name"), Convert.ToInt32(realMan.getString("level")), realMan.getString("fbId"), Convert.ToInt32(realMan.getString("goldReward")), Convert.ToInt32(realMan.getString("rankScore")));
		}
	}

	public JSONObject toJSON()
	{
		JSONObject json = new JSONObject();
		json.put("id", this.id);
		json.put("winNumber", this.winNumber);
		json.put("isAI", this.isAI);
		if (this.realManData != null)
		{
			JSONObject realMan = new JSONObject();
			realMan.put("acctId", this.realManData.acctId);
			realMan.put("name", this.realManData.name);
			realMan.put("level", this.realManData.level);
			realMan.put("fbId", this.realManData.fbId);
			realMan.put("goldReward", this.realManData.goldReward);
			realMan.put("rankScore", this.realManData.rankScore);
			json.put("realManData", realMan);
		}
		else
		{
			// Written as an empty string rather than left out, so the reading constructor's length
			// check finds the key and keeps realManData null.
			json.put("realManData", "");
		}
		return json;
	}

	public static int getBgTypeFromFightPointId(int id)
	{
		// Integer division drops the point, e.g. 3005 gives 3.
		return id / 1000;
	}

	public static int getFightPointLvFromFightPointId(int id)
	{
		// The remainder drops the background, e.g. 3005 gives 5.
		return id % 1000;
	}

	/// <summary>
	/// Another player who holds a fight point.
	/// </summary>
	public class RealMan
	{
		public string acctId;
		public string name;
		public int level;
		public string fbId;
		public int goldReward;
		public int rankScore;

		public RealMan(string acctId, string name, int level, string fbId, int goldReward, int rankScore)
		{
			this.acctId = acctId;
			this.name = name;
			this.level = level;
			this.fbId = fbId;
			this.goldReward = goldReward;
			this.rankScore = rankScore;
		}
	}
}
