/*
 * Reads and writes player data in one App42 storage database, with one collection each for account
 * details, money, general info, owned items, battle history and version info. setKeys must run
 * first, because every method builds a fresh StorageService from the ServiceAPI held in sp. Writes
 * serialize the BasicInfo, OwnedMoney, GeneralInfo and OwnedItem singletons and match the stored
 * document by acctId. Results come back asynchronously through App42CallBack objects. The nested
 * callback classes chain requests: one moves an account to a new acctId across four collections,
 * and one increments another player's pvpFlag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class GetStorageData {
	/// <summary>
	/// Every request in this class and in its nested callbacks targets this database name.
	/// </summary>
	public const string DB_NAME = "PLAYERDB";
	
	/// <summary>
	/// Stays null until setKeys runs; any request method called before that fails when it
	/// dereferences sp.
	/// </summary>
	private ServiceAPI sp;

	public GetStorageData(){

	}
	public void setKeys(){
		// Builds the ServiceAPI that every later request uses; it has to run once before any other
		// method.
		sp = new ServiceAPI("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
	}

	/// <summary>
	/// The callback receives every VersionInfo document, not only the most recent one.
	/// </summary>
	public void GetVersionData(App42CallBack callback){
		StorageService storageService = sp.BuildStorageService();
		string collectionName = "VersionInfo";
		
		storageService.FindAllDocuments(DB_NAME,collectionName,callback);
	}

	/// <summary>
	/// Inserts a new document rather than updating one, so each call adds another VersionInfo
	/// entry. Both values are stored as strings, so minVersion 3 is saved as "3".
	/// </summary>
	public void PushVersionData(App42CallBack callback, int minVersion, int saleVersion){
		StorageService storageService = sp.BuildStorageService();
		string collectionName = "VersionInfo";
		JSONObject json = new JSONObject ();
		json.put ("minVersion", minVersion.ToString());
		json.put ("saleVersion", saleVersion.ToString());
		storageService.InsertJSONDocument(DB_NAME,collectionName,json.toString(),callback);
	}

	/// <summary>
	/// Finds the BasicInfo document whose acctId field equals the argument.
	/// </summary>
	public void GetLoginBasicData(string acctId, App42CallBack  callback) {
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "BasicInfo";
		string key = "acctId";
		string value = acctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value, callback);		
	}
	/// <summary>
	/// Overwrites the BasicInfo document matched by the singleton's own acctId with the singleton's
	/// current JSON. The singleton must therefore already hold the account's acctId; isOnline is
	/// passed through to toJSON.
	/// </summary>
	public void updateBasicInfo(App42CallBack callback, bool isOnline){	
		string collectionName = "BasicInfo";
		BasicInfo basicInfo = BasicInfo.Instance;
		string key = "acctId";
		string value = basicInfo.acctId;
		JSONObject json = basicInfo.toJSON (isOnline);
		StorageService storageService = sp.BuildStorageService ();
		storageService.UpdateDocumentByKeyValue (DB_NAME, collectionName, key, value, json.toString (), callback);
	}
	
	/// <summary>
	/// Looks up by userName, so it can return more than one document.
	/// </summary>
	public void GetRecordByName(string name, App42CallBack  callback) {
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "BasicInfo";
		string key = "userName";
		string value = name;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value, callback);		
	}

	/// <summary>
	/// Returns a count instead of documents; a count of 0 means no BasicInfo document has this
	/// userName.
	/// </summary>
	public void GetCountOfName(string name,App42CallBack  callback) {
		string collectionName = "BasicInfo";
		string key = "userName";
		string value = name;
		Query query = QueryBuilder.Build(key, value, Operator.EQUALS);

		StorageService storageService = sp.BuildStorageService ();
		storageService.GetCountByQuery (DB_NAME, collectionName, query, callback);		
	}
	
	/// <summary>
	/// Issues four inserts back to back without waiting for any reply, each with the same callback.
	/// That callback can therefore fire up to four times, in any order, and one failed insert does
	/// not stop the others. Each singleton is reset to defaults before it is serialized.
	/// </summary>
	public void openNewAcct(string acctId, string acctName, App42CallBack callback){
		string collectName = "BasicInfo";
		BasicInfo basicInfo = BasicInfo.Instance;
		basicInfo.setDefaultValues (acctName);
		JSONObject json = basicInfo.toJSON (true);
		StorageService storageService = sp.BuildStorageService ();
		storageService.InsertJSONDocument (DB_NAME, collectName, json.toString (), callback);

		collectName = "Money";
		OwnedMoney ownedMoney = OwnedMoney.getInstance ();
		ownedMoney.setDefaultValues ();
		json = ownedMoney.toJSON ();
		storageService = sp.BuildStorageService ();
		storageService.InsertJSONDocument (DB_NAME, collectName, json.toString (), callback);

		collectName = "GeneralInfo";
		GeneralInfo generalInfo = GeneralInfo.Instance;
		generalInfo.setDefaultValues ();
		json = generalInfo.toJSON ();
		storageService = sp.BuildStorageService ();
		storageService.InsertJSONDocument (DB_NAME, collectName, json.toString (), callback);	

		collectName = "OwnedItem";
		OwnedItem ownedItem = OwnedItem.Instance;
		ownedItem.setDefaultItems ();
		json = ownedItem.toJSON ();
		storageService = sp.BuildStorageService ();
		storageService.InsertJSONDocument (DB_NAME, collectName, json.toString (), callback);	
	}

	/// <summary>
	/// Sets fbId on the singleton before serializing it, so the local state and the stored document
	/// agree. The update is matched by BasicInfo.Instance.acctId, not by the acctId argument, and
	/// toJSON(true) writes the player as online.
	/// </summary>
	public void setFbId(string acctId, string fbId, App42CallBack callback){
		string collectionName = "BasicInfo";
		string key = "acctId";
		BasicInfo basicInfo = BasicInfo.Instance;
		basicInfo.fbId = fbId;
		JSONObject json = basicInfo.toJSON (true);
		StorageService storageService = sp.BuildStorageService ();
		storageService.UpdateDocumentByKeyValue(DB_NAME, collectionName, key, basicInfo.acctId, json.toString(), callback);		
	}

	/// <summary>
	/// Counts BasicInfo documents with this fbId; 0 means the fbId is not linked to any account.
	/// </summary>
	public void GetCountOfFbId(string fbId,App42CallBack  callback) {
		string collectionName = "BasicInfo";
		string key = "fbId";
		string value = fbId;
		Query query = QueryBuilder.Build(key, value, Operator.EQUALS);
		
		StorageService storageService = sp.BuildStorageService ();
		storageService.GetCountByQuery (DB_NAME, collectionName, query, callback);		
	}
	/// <summary>
	/// Finds BasicInfo documents by fbId instead of acctId.
	/// </summary>
	public void GetRecordByFbId(string fbId, App42CallBack  callback){
		string collectionName = "BasicInfo";
		string key = "fbId";
		string value = fbId;
		StorageService storageService = sp.BuildStorageService ();
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value, callback);		
	}

	/// <summary>
	/// Starts three lookups in parallel, on Money, GeneralInfo and OwnedItem. Each
	/// GetRecordFromDbCallBack rewrites acctId in the document it finds and sends the update's
	/// result to one shared SubmitUpdateCallBack. When all three have reported, whether they
	/// succeeded or failed, BasicInfo gets the same rewrite. The caller's callback hears only about
	/// that final BasicInfo step.
	/// </summary>
	public void ReplaceAcctIdinAllTables(string oldAcctId, string newAcctId, App42CallBack callback){
		string key = "acctId";
		string value = oldAcctId;
		// Must equal the number of collections queried below. A smaller value starts the BasicInfo
		// step early; a larger one means it never starts.
		int tableNumberExceptBasicInfo = 3;// Only exculding BasicInfo

		GetStorageData.SubmitUpdateCallBack submitUpdateCallBack = new GetStorageData.SubmitUpdateCallBack (key, value, oldAcctId, newAcctId, sp, tableNumberExceptBasicInfo, callback);

		string collectionName = "Money";
		StorageService storageService = sp.BuildStorageService ();
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,new GetStorageData.GetRecordFromDbCallBack(oldAcctId, newAcctId, sp, collectionName, key, submitUpdateCallBack));		
		collectionName = "GeneralInfo";
		storageService = sp.BuildStorageService ();
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,new GetStorageData.GetRecordFromDbCallBack(oldAcctId, newAcctId, sp, collectionName, key, submitUpdateCallBack));		
		collectionName = "OwnedItem";
		storageService = sp.BuildStorageService ();
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,new GetStorageData.GetRecordFromDbCallBack(oldAcctId, newAcctId, sp, collectionName, key, submitUpdateCallBack));		
	}
	
	/// <summary>
	/// Serves two roles. For the three collections it reports to a SubmitUpdateCallBack; for
	/// BasicInfo it reports straight to the caller's callback.
	/// </summary>
	public class GetRecordFromDbCallBack : App42CallBack
	{
		private ServiceAPI sp;
		private string collectionName;
		private string key;
		private string oldAcctId;
		private string newAcctId;
		private App42CallBack submitUpdateCallBack;

		public GetRecordFromDbCallBack(string oldAcctId, string newAcctId, ServiceAPI sp, string collectionName, string key, App42CallBack submitUpdateCallBack)
		{
			this.oldAcctId = oldAcctId;
			this.newAcctId = newAcctId;
			this.sp = sp;
			this.collectionName = collectionName;
			this.key = key;
			this.submitUpdateCallBack = submitUpdateCallBack;
		}
		
		public void OnSuccess(System.Object response)
		{
			Storage storage = (Storage)response;
			System.Collections.Generic.IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
			// Only the first returned document is used as the base for the rewritten record.
			string jsonRecords = jsonDocList[0].GetJsonDoc();
			JSONObject unfinishedJSON = new JSONObject (jsonRecords);
			// Replaces acctId in that document and keeps every other field, so the update writes
			// the full record back under the new id.
			unfinishedJSON.put (key, newAcctId);
			StorageService updateStorageService = sp.BuildStorageService ();
			// The match uses oldAcctId because the stored document still holds the old value until
			// this update completes.
			updateStorageService.UpdateDocumentByKeyValue(DB_NAME, collectionName, key, oldAcctId, unfinishedJSON.toString(), submitUpdateCallBack);		
		}
		
		public void OnException(System.Exception ex)
		{
			// A failed lookup still counts as a finished collection step, so the BasicInfo rewrite
			// can still go ahead.
			SendLog.getInstance ().error ("ReplaceAcctIdInAllTables -> GetRecordFromDbCallBack: " + ex.Message);
			// At the BasicInfo stage the callback is the caller's own, which hears of the failure.
			if (submitUpdateCallBack is SubmitUpdateCallBack) {
				((SubmitUpdateCallBack)submitUpdateCallBack).CheckIfShouldUpdateBasicInfo ();
			} else {
				submitUpdateCallBack.OnException (ex);
			}
		}
	}
	
	/// <summary>
	/// One instance is shared by the three collection updates. It counts how many have finished and
	/// starts the BasicInfo rewrite once they all have.
	/// </summary>
	public class SubmitUpdateCallBack : App42CallBack
	{
		private int tableNumberExceptBasicInfo;
		/// <summary>
		/// A one-element array used as a mutable count of finished steps. It is changed only inside
		/// syncLock, so two reports that arrive together cannot skip past the threshold.
		/// </summary>
		private int[] counter;
		private readonly object syncLock = new object();
		private ServiceAPI sp;
		private string key;
		private string value;
		private string oldAcctId;
		private string newAcctId;
		private App42CallBack finalCallBack;
		
		public SubmitUpdateCallBack(string key, string value, string oldAcctId, string newAcctId, ServiceAPI sp, int tableNumberExceptBasicInfo, App42CallBack finalCallBack)
		{
			this.counter = new int[1];
			this.counter [0] = 0;
			this.key = key;
			this.value = value;
			this.oldAcctId = oldAcctId;
			this.newAcctId = newAcctId;
			this.tableNumberExceptBasicInfo = tableNumberExceptBasicInfo;
			this.finalCallBack = finalCallBack;
			this.sp = sp;
		}
		
		/// <summary>
		/// Success and failure are counted the same way; the final outcome reaches the caller only
		/// through the BasicInfo step.
		/// </summary>
		public void OnSuccess(System.Object response)
		{
			CheckIfShouldUpdateBasicInfo();					
		}
		
		public void OnException(System.Exception ex)
		{
			CheckIfShouldUpdateBasicInfo();
			SendLog.getInstance ().error ("ReplaceAcctIdInAllTables -> SubmitUpdateCallBack (Finding the right record but fail to update it) : " + ex.Message);
		}
		
		public void CheckIfShouldUpdateBasicInfo(){
			lock (syncLock) {
				counter [0]++;
				
				// Counts 1 and 2 do nothing, and count 3 starts the BasicInfo lookup. Because the
				// test is equality, the lookup is started once even if more reports arrive.
				if (counter [0] == tableNumberExceptBasicInfo) {
					string collectionName = "BasicInfo";
					StorageService updateStorageService = sp.BuildStorageService ();
					// value is still the old acctId, so this lookup finds BasicInfo under its old
					// id, and the rewrite goes to the caller's callback.
					updateStorageService.FindDocumentByKeyValue (DB_NAME, collectionName, key, value, new GetStorageData.GetRecordFromDbCallBack (oldAcctId, newAcctId, sp, collectionName, key, finalCallBack));
					
				}
			} 
		}
	}
	/// <summary>
	/// Stores the attack record exactly as it is given, as a new BattleHistory document.
	/// </summary>
	public void SubmitAttackRecord(JSONObject attackRecordJSON, App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		storageService.InsertJSONDocument(DB_NAME,"BattleHistory",attackRecordJSON.toString(),callback);
	}
	
	/// <summary>
	/// Returns every battle record in which the given account was the defender.
	/// </summary>
	public void getAttackRecordsByDefenderId(string defenderAcctId, App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "BattleHistory";
		string key = "defenderAcctId";
		string value = defenderAcctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value, callback);		
	}
	
	
	/// <summary>
	/// docId is the storage document id, not an acctId.
	/// </summary>
	public void removeAttackRecordInBattleHistory(string docId, App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "BattleHistory";
		
		storageService.DeleteDocumentById(DB_NAME, collectionName, docId, callback);
	}
	
	/// <summary>
	/// Replaces the whole BattleHistory document with the given JSON string.
	/// </summary>
	public void updateAttackRecordInBattleHistory(string docId, string json, App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "BattleHistory";
		storageService.UpdateDocumentByDocId(DB_NAME, collectionName, docId, json, callback);
	}

	public void getMoneys(string acctId, App42CallBack callback){		
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "Money";
		string key = "acctId";
		string value = acctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,callback);		
	}
	
	/// <summary>
	/// Runs the same lookup as getMoneys, but sets an empty select-key set on the service before
	/// the find.
	/// </summary>
	public void getMoneysEmpty(string acctId, App42CallBack callback){

		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "Money";
		string key = "acctId";
		string value = acctId;
		HashSet <string> selectKeys = new HashSet<string>();
		storageService.SetSelectKeys(selectKeys);
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,callback);		
	}
	
	/// <summary>
	/// Saves the OwnedMoney singleton to the Money document of the account held in
	/// BasicInfo.Instance.
	/// </summary>
	public void updateMoneys(App42CallBack callback){

		string collectionName = "Money";
		string key = "acctId";
		string value = BasicInfo.Instance.acctId;
		OwnedMoney ownedMoney = OwnedMoney.getInstance ();
		JSONObject json = ownedMoney.toJSON ();
		StorageService storageService = sp.BuildStorageService ();
		storageService.UpdateDocumentByKeyValue(DB_NAME, collectionName, key, value, json.toString(), callback);		
	}
	
	public void getGeneralInfo(string acctId, App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "GeneralInfo";
		string key = "acctId";
		string value = acctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,callback);		
	}	
	
	/// <summary>
	/// Saves the GeneralInfo singleton to the document matched by the current BasicInfo acctId.
	/// </summary>
	public void updateGeneralInfo(App42CallBack callback){
		string collectionName = "GeneralInfo";
		string key = "acctId";
		string value = BasicInfo.Instance.acctId;
		GeneralInfo general = GeneralInfo.Instance;
		JSONObject json = general.toJSON ();
		StorageService storageService = sp.BuildStorageService ();
		storageService.UpdateDocumentByKeyValue(DB_NAME, collectionName, key, value, json.toString(), callback);		
	}
	
	/// <summary>
	/// Reads items for the current player only; getPlayerOwnedItems does the same for any acctId.
	/// </summary>
	public void getOwnedItem(App42CallBack callback){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "OwnedItem";
		string key = "acctId";
		string value = BasicInfo.Instance.acctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,callback);		
	}		
	
	/// <summary>
	/// Overwrites the OwnedItem document of the current player with the singleton's JSON.
	/// </summary>
	public void updateOwnedItem(App42CallBack callback){
		string collectionName = "OwnedItem";
		string key = "acctId";
		string value = BasicInfo.Instance.acctId;
		OwnedItem items = OwnedItem.Instance;
		JSONObject json = items.toJSON ();
		StorageService storageService = sp.BuildStorageService ();
		storageService.UpdateDocumentByKeyValue(DB_NAME, collectionName, key, value, json.toString(), callback);		
	}
	/// <summary>
	/// Looks for opponents: offline players with rankingScore between the two bounds, both
	/// inclusive, excluding the current player. Results come sorted by pvpFlag ascending, at most
	/// 50, starting at offset 0. For example, bounds 100 and 200 match an offline player scoring
	/// 150. Players whose pvpFlag has been raised fewer times come first.
	/// </summary>
	public void searchPVPAcctIdRandomly(int fromRankScore, int toRankScore, App42CallBack app42CallBack){
		string collectionName = "BasicInfo";
		string isOnlineKey = "isOnline";
		string acctIdKey = "acctId";
		string rankingScoreKey = "rankingScore";
		string pvpFlagKey = "pvpFlag";
		// isOnline is compared as a boolean, which is the type BasicInfoToJSON writes.
		Query isOnlineQuery = QueryBuilder.Build (isOnlineKey, false, Operator.EQUALS);
		Query fromRankScoreQuery = QueryBuilder.Build (rankingScoreKey, fromRankScore, Operator.GREATER_THAN_EQUALTO);
		Query toRankScoreQuery = QueryBuilder.Build (rankingScoreKey, toRankScore, Operator.LESS_THAN_EQUALTO);
		Query notEqualToAcctId = QueryBuilder.Build (acctIdKey, BasicInfo.Instance.acctId, Operator.NOT_EQUALS);
		Query rawQuery = QueryBuilder.CompoundOperator (isOnlineQuery, Operator.AND, fromRankScoreQuery);
		Query rawQuery2 = QueryBuilder.CompoundOperator (rawQuery, Operator.AND, toRankScoreQuery);
		Query rawQuery3 = QueryBuilder.CompoundOperator (rawQuery2, Operator.AND, notEqualToAcctId);
		StorageService storageService = sp.BuildStorageService ();
		storageService.FindDocsWithQueryPagingOrderBy(DB_NAME, collectionName, rawQuery3, 50, 0, pvpFlagKey, OrderByType.ASCENDING, app42CallBack);
	}
	public void getPlayerOwnedItems(App42CallBack callback, string acctId){
		StorageService storageService = sp.BuildStorageService ();
		string collectionName = "OwnedItem";
		string key = "acctId";
		string value = acctId;
		storageService.FindDocumentByKeyValue(DB_NAME, collectionName, key, value,callback);		
	}

	/// <summary>
	/// A read-modify-write with no callback to the caller: it reads the BasicInfo document by id,
	/// adds one to pvpFlag and writes the whole document back.
	/// </summary>
	public void addOtherPlayerPvpFlag(string docId){
		string collectionName = "BasicInfo";
		StorageService updateStorageService = sp.BuildStorageService ();
		updateStorageService.FindDocumentById (DB_NAME, collectionName, docId, new AddOtherPlayerPvpFlagCallBack(docId, this));
	}
	
	private class AddOtherPlayerPvpFlagCallBack : App42CallBack
	{
		
		private string docId;
		private GetStorageData caller;
		public AddOtherPlayerPvpFlagCallBack(string docId, GetStorageData caller)
		{
			this.docId = docId;
			this.caller = caller;
		}
		
		public void OnSuccess(System.Object response)
		{
			Storage storage = (Storage)response;
			System.Collections.Generic.IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
			
			string jsonRecords = jsonDocList[0].GetJsonDoc();
			JSONObject jsonObj = new JSONObject (jsonRecords);
			// The stored value is read as a string and converted, so "4" becomes 5 after the
			// increment below.
			int currentPvpFlag = Convert.ToInt32(jsonObj.getString ("pvpFlag"));
			currentPvpFlag += 1;
			// Rebuilds the document from its stored fields, with only pvpFlag changed; isOnline
			// becomes true only when the stored text is exactly "true".
			JSONObject updateJSON = caller.BasicInfoToJSON (jsonObj.getString ("isOnline").Equals("true"), jsonObj.getString ("acctId"),jsonObj.getString ("userName"), jsonObj.getString ("fbId"),Convert.ToInt32(jsonObj.getString ("rankingScore")), Convert.ToInt32(jsonObj.getString ("level")), Convert.ToInt32(jsonObj.getString ("exp")), currentPvpFlag);
			caller.UpdateBasicInfoByDocId (docId, updateJSON, new UpdatePvpFlagCallBack(caller, docId, updateJSON));
		}
		
		public void OnException(System.Exception ex)
		{
			
			App42Exception appErrorException = (App42Exception)ex;
			int appErrorCode = appErrorException.GetAppErrorCode();
			// Any other error code ends the attempt without a retry or a log entry.
			if(appErrorCode == 0){	// call again
				caller.addOtherPlayerPvpFlag(docId);
			}
		}
	}
	/// <summary>
	/// Does nothing on success. On failure it resends the same prepared JSON, so a retry cannot
	/// raise pvpFlag a second time.
	/// </summary>
	private class UpdatePvpFlagCallBack : App42CallBack
	{
		private GetStorageData caller;
		private string docId;
		private JSONObject json;
		public UpdatePvpFlagCallBack(GetStorageData caller, string docId , JSONObject json)
		{
			this.caller = caller;
			this.docId = docId;
			this.json = json;
		}

		public void OnSuccess(System.Object response)
		{
		}
		
		public void OnException(System.Exception ex)
		{
			App42Exception appErrorException = (App42Exception)ex;
			int appErrorCode = appErrorException.GetAppErrorCode();
			if(appErrorCode == 0){	// call again
				// Passes itself back in, so retries go on with the same docId and JSON until one
				// succeeds or a non-zero error code arrives.
				caller.UpdateBasicInfoByDocId(docId, json, this);
			}
		}
	}
	/// <summary>
	/// Builds the full BasicInfo record used by the pvpFlag update. A null fbId is stored as "no
	/// fbId", and the numbers and the boolean are written as native JSON values.
	/// </summary>
	private JSONObject BasicInfoToJSON(bool isOnline, string acctId, string userName, string fbId, int rankingScore, int level, int exp, int pvpFlag){
		JSONObject json = new JSONObject ();
		json.put ("isOnline", isOnline);
		json.put ("acctId", acctId);
		json.put ("userName",userName);
		json.put ("fbId", (fbId == null) ? "no fbId": fbId);
		json.put ("rankingScore", rankingScore);
		json.put ("level", level);
		json.put ("exp", exp);
		json.put ("pvpFlag", pvpFlag);
		return json;
	}
	
	/// <summary>
	/// Updates BasicInfo by document id instead of acctId; only the pvpFlag path calls it.
	/// </summary>
	private void UpdateBasicInfoByDocId(string docId, JSONObject json, UpdatePvpFlagCallBack callBack){
		string collectionName = "BasicInfo";
		StorageService updateStorageService = sp.BuildStorageService ();
		updateStorageService.UpdateDocumentByDocId (DB_NAME, collectionName, docId, json.toString(), callBack);
	}
	
	/// <summary>
	/// Builds a leaderboard: only userName, fbId, rankingScore and level are returned, sorted by
	/// rankingScore from highest to lowest through the orderByDescending header. At most maxRecords
	/// documents are returned, starting at offset 0.
	/// </summary>
	public void getBasicInfoInDescendingOrderOfRank(App42CallBack app42CallBack, int maxRecords){
		string collectionName = "BasicInfo";
		string userNameKey = "userName";
		string fbIdKey = "fbId";
		string rankingScoreKey = "rankingScore";
		string levelKey = "level";
		StorageService storageService = sp.BuildStorageService ();
		HashSet <string> selectKeys = new HashSet<string>();
		selectKeys.Add(userNameKey);
		selectKeys.Add(fbIdKey);
		selectKeys.Add(rankingScoreKey);
		selectKeys.Add(levelKey);
		storageService.SetSelectKeys(selectKeys);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("orderByDescending", rankingScoreKey);
		storageService.SetOtherMetaHeaders (headers);
		storageService.FindAllDocuments (DB_NAME, collectionName, maxRecords, 0, app42CallBack);
	}
}
