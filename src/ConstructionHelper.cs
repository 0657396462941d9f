/*
 * Converts a Construction to and from JSON, storing its name, its id and its items, and hands each
 * item to CharacterSimpleData.
 */
using UnityEngine;

public class ConstructionHelper
{
	public ConstructionHelper ()
	{
	}
	
	public static JSONObject constructionToJSON (Construction construction)
	{
		JSONObject json = new JSONObject ();
		// The key is spelled "contructionName" here and constructionFromJSON reads the same
		// spelling, so the two must be changed together.
		json.put ("contructionName", construction.constructionName);
		json.put ("id", construction.id);
		//items
		
		JSONArray jsonArr = new JSONArray ();
		foreach (CharacterSimpleData item in construction.items) {
			jsonArr.put (item.toJSON ());
		}
		// Items go under the key "construction", and construction.items must be non-null for the
		// foreach.
		json.put ("construction", jsonArr);
		return json;
	}
	
	public static Construction constructionFromJSON (JSONObject constructionJSON)
	{		
		Construction construction = new Construction ();
		construction.constructionName = constructionJSON.getString ("contructionName");
		construction.id = System.Convert.ToInt32(constructionJSON.getString ("id"));
		JSONArray constructionArr = constructionJSON.getJSONArray ("construction");
		CharacterSimpleData[] items = new CharacterSimpleData[constructionArr.Count ()];
		for (int j=0; j<items.Length; j++) {
			JSONObject jsonObj = (constructionArr.get (j))
				as JSONObject;
			items [j] = new CharacterSimpleData (jsonObj);
		}
		construction.items = items;
		return construction;
	}
}
