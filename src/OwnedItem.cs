/*
 * Keeps the player's owned characters, constructions and defence constructions, plus the ids of up
 * to two chosen defence constructions, as one singleton. Loading and saving go through
 * GetStorageData as a single JSON document. toJSON and fromJSON use the same key names.
 * SyncDataFromDb stores a ResultCallBack and passes this object as the storage callback. OnSuccess
 * then parses the first returned document before reporting back. updateToDb reports through a
 * separate UpdateToDbCallBack. The other methods search or edit the in-memory lists, and the
 * changes reach the server only on a later updateToDb.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class OwnedItem : Singleton<OwnedItem>, com.shephertz.app42.paas.sdk.csharp.App42CallBack {

	public const int MAX_CONSTRUCTION_NUMBER = 15;
	/// <summary>
	/// -1 means no construction is chosen for that slot. deleteOwnedConstructionsAtIndex writes -1
	/// into slot 2.
	/// </summary>
	public int defendConstruction1Id = -1;
	public int defendConstruction2Id = -1;
	
	public List<CharacterSimpleData> itemsOwned;
	public List<Construction> constructionsOwned;
	public List<Construction> defendConstructionsOwned;
	
	private GetStorageData getStorageData;
	
	/// <summary>
	/// Written by SyncDataFromDb and read by OnSuccess and OnException, so a second sync before the
	/// first returns replaces the first caller's callback.
	/// </summary>
	private ResultCallBack resultCallBack;
	
	protected OwnedItem()
	{
		getStorageData = new GetStorageData();
		// setKeys runs once here, before any storage request this singleton makes.
		getStorageData.setKeys();
	}

	public void setDefaultItems() {
		CharacterSimpleData attacker = new CharacterSimpleData(CharacterType.ATK4, 1, false, new Vector2(0.7f, 11), 0f);
		CharacterSimpleData brick = new CharacterSimpleData(CharacterType.BRICK1, 1, false, new Vector2(0, 0), 0f);
		CharacterSimpleData ownedCar = new CharacterSimpleData(CarType.CAR1, 1, true, new Vector2(0, 0), 0f);
		
		itemsOwned = new List<CharacterSimpleData>();
		itemsOwned.Add(attacker);
		itemsOwned.Add(brick);
		itemsOwned.Add(ownedCar);

		CharacterSimpleData core = new CharacterSimpleData(CharacterType.CORE1, 1, false, new Vector2(0, 1), 0f);	
		CharacterSimpleData car = new CharacterSimpleData(CarType.CAR1, 1, true, new Vector2(0, 0), 0f);

		// The default construction holds the attacker and a core, plus a car object separate from
		// the owned one.
		Construction construction = new Construction("Default", new CharacterSimpleData[]{attacker, core, car});
        construction.id = 0;
		
		constructionsOwned = new List<Construction>();
		constructionsOwned.Add(construction);
		
		defendConstructionsOwned = new List<Construction>();
		// The same Construction instance goes into both lists, so a change to it through one list
		// shows in the other.
		defendConstructionsOwned.Add(construction);

        defendConstruction1Id = construction.id;
	}
	
	public void SyncDataFromDb(ResultCallBack resultCallBack)
	{
		this.resultCallBack = resultCallBack;
		getStorageData.getOwnedItem(this);
	}
	
	public void updateToDb(ResultCallBack resultCallBack)
	{
		// A dedicated callback is used so a save does not overwrite resultCallBack while a sync is
		// pending.
		getStorageData.updateOwnedItem(new UpdateToDbCallBack(resultCallBack, this));
	}
	
	public void fromJSON(JSONObject json)
	{
		JSONArray charsJson = json.getJSONArray("items");
		// Each list is rebuilt from scratch, so loaded data replaces the in-memory lists rather
		// than merging with them.
		itemsOwned = new List<CharacterSimpleData>(charsJson.Count());
		for(int i = 0; i < charsJson.Count(); i++)
		{
			itemsOwned.Add(new CharacterSimpleData(charsJson.get(i) as JSONObject));
		}
		
		JSONArray constructionsJson = json.getJSONArray("constructions");
		constructionsOwned = new List<Construction>(constructionsJson.Count());
		for(int i = 0; i < constructionsJson.Count(); i++)
		{
			constructionsOwned.Add(ConstructionHelper.constructionFromJSON(constructionsJson.get(i) as JSONObject));
		}
		
		JSONArray defendConstructionsJson = json.getJSONArray("defendConstructions");
		defendConstructionsOwned = new List<Construction>(defendConstructionsJson.Count());
		for(int i = 0; i < defendConstructionsJson.Count(); i++)
		{
			defendConstructionsOwned.Add(ConstructionHelper.constructionFromJSON(defendConstructionsJson.get(i) as JSONObject));
		}

        // Ids are read as strings and converted, so a stored "3" becomes 3. A non-numeric string
        // makes Convert.ToInt32 throw a FormatException.
        defendConstruction1Id = Convert.ToInt32(json.getString("defendConstruction1Id"));
        defendConstruction2Id = Convert.ToInt32(json.getString("defendConstruction2Id"));
	}
	
	public JSONObject toJSON()
	{
		JSONObject json = new JSONObject();
		// acctId is written into the saved document, but fromJSON does not read it back.
		json.put("acctId", Singleton<BasicInfo>.Instance.acctId);
		
		JSONArray charsJson = new JSONArray ();
		// A null list is saved as an empty array, so the document always contains all three keys.
		if (itemsOwned != null) {
			foreach (CharacterSimpleData c in itemsOwned) {
				JSONObject cJson = c.toJSON ();
				charsJson.put (cJson);
			}
		}
		json.put ("items", charsJson);
		
		//add constructions
		JSONArray constructionsJson = new JSONArray();
		if(constructionsOwned != null)
		{
			foreach(Construction cn in constructionsOwned)
			{
				JSONObject cnJson = ConstructionHelper.constructionToJSON(cn);
				constructionsJson.put(cnJson);
			}
		}
		json.put("constructions", constructionsJson);
		
		//add defend constructions
		JSONArray defendConstructionsJson = new JSONArray();
		if(defendConstructionsOwned != null)
		{
			foreach(Construction dcn in defendConstructionsOwned)
			{
				JSONObject dcnJson = ConstructionHelper.constructionToJSON(dcn);
				defendConstructionsJson.put(dcnJson);
			}
		}
		json.put("defendConstructions", defendConstructionsJson);

        json.put("defendConstruction1Id", defendConstruction1Id);
        json.put("defendConstruction2Id", defendConstruction2Id);
		
		return json;
	}
	
	public void OnSuccess(object response)
	{
		Storage storage = (Storage) response;
		IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
		
		//get the item from the database
		string output = jsonDocList[0].GetJsonDoc ();
		JSONObject resultValue = new JSONObject (output);
		
		fromJSON(resultValue);

		// The caller hears of success once the document is parsed, so its onResult sees the loaded lists.
		if(resultCallBack != null)
		{
			resultCallBack.onResult(true, null, -1);
		}
	}
	
	public void OnException(System.Exception ex)
	{   
		// The cast expects an App42Exception. The extracted code goes to the caller unchanged.
		App42Exception app42Ex = (App42Exception)ex;
		int appErrorCode = app42Ex.GetAppErrorCode();
		
		if(resultCallBack != null)
		{
			resultCallBack.onResult(false, ex, appErrorCode);
		}
	}
	
	public bool isCharacterTypeOwned(int charType)
	{
		// A linear search that matches the item's id against the character type.
		for(int i = 0; i < itemsOwned.Count; i++)
		{
			if(itemsOwned[i].id == charType)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public int getLevelOfOwnedCharacter(int charType)
	{
		// Unowned types also return 1, so an owned level-1 character and a missing one give the
		// same answer.
		int level = 1;
		
		for(int i = 0; i < itemsOwned.Count; i++)
		{
			if(itemsOwned[i].id == charType)
			{
				level = itemsOwned[i].level;
				break;
			}
		}
		
		return level;
	}

	public void addNewCharacter(int charType, int level)
	{
		itemsOwned.Add(new CharacterSimpleData(charType, level, CharacterData.isCar(charType), Vector2.zero, 0f));
	}
	
	public List<Construction> deleteOwnedConstructionsAtIndex(int index)
	{
        // The id is read before removal so the defence slots can be checked against it afterwards.
        // Only constructionsOwned changes; defendConstructionsOwned keeps its entries.
        int idToRemove = constructionsOwned[index].id;
		constructionsOwned.RemoveAt(index);

        if(defendConstruction1Id == idToRemove)
        {
            // Slot 1 falls back to the first remaining construction. If the list is now empty,
            // index 0 throws an ArgumentOutOfRangeException.
            defendConstruction1Id = constructionsOwned[0].id;
        }

        if (defendConstruction2Id == idToRemove)
        {
            defendConstruction2Id = -1;
        }
		
		return constructionsOwned;
	}
	
	public Construction addOwnedContructionsAtIndex(int index)
	{
        CharacterSimpleData car = new CharacterSimpleData(CarType.CAR1, 1, true, new Vector2(0, 0), 0f);
        CharacterSimpleData core = new CharacterSimpleData(CharacterType.CORE1, 1, false, new Vector2(0, 6), 0f);
		
        // The name includes the index, so index 2 produces "Fortress2".
        Construction construction = new Construction ("Fortress" + index, new CharacterSimpleData[]{car, core});
		bool repeat = true;
		
		while(repeat)
		{
			// Unity's integer Range excludes its maximum, so ids fall in 0 to Int32.MaxValue - 1.
			// The draw repeats until no owned construction has the same id.
			construction.id = UnityEngine.Random.Range(0, System.Int32.MaxValue);

			repeat = false;
			if(constructionsOwned != null)
			{
				foreach(Construction cn in constructionsOwned)
				{
					if(cn.id == construction.id)
					{
						repeat = true;
						break;
					}
				}
			}
		}

		// Insert shifts the construction at this index, and all after it, one place later.
		constructionsOwned.Insert(index, construction);
		return construction;
	}
	
	public Construction findOwnedConstructionById(int id)
	{
		// Returns null when no owned construction has the given id.
		Construction result = null;
		
		foreach(Construction c in constructionsOwned)
		{
			if(c.id == id)
			{
				result = c;
				break;
			}
		}
		
		return result;
	}
	
	public class UpdateToDbCallBack: com.shephertz.app42.paas.sdk.csharp.App42CallBack
	{
		private ResultCallBack resultCallBack;
		private OwnedItem caller;
		
		public UpdateToDbCallBack(ResultCallBack resultCallBack, OwnedItem caller)
		{
			this.resultCallBack = resultCallBack;
			this.caller = caller;
		}
		
		public void OnSuccess(System.Object response)
		{
			//to throw the block back up to the caller
			if(resultCallBack != null)
			{
				resultCallBack.onResult(true, null, -1);
			}
		}
		
		public void OnException(System.Exception ex)
		{
			App42Exception app42Ex = (App42Exception)ex;
			int appErrorCode = app42Ex.GetAppErrorCode();
			
			if(resultCallBack != null)
			{
				resultCallBack.onResult(false, ex, appErrorCode);
			}
		}
	}
}
