// Stand-in for the App42 SDK's Storage response: the documents a storage call found or wrote, and a record count.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class Storage
	{
		// One stored document: its JSON text, id, and times as ISO-8601 UTC text ("2014-05-06T10:20:30.123Z").
		public class JSONDocument
		{
			public string docId;
			readonly string jsonDoc;
			readonly string createdAt;
			readonly string updatedAt;

			internal JSONDocument(string docId, string jsonDoc, string createdAt, string updatedAt)
			{
				this.docId = docId;
				this.jsonDoc = jsonDoc;
				this.createdAt = createdAt;
				this.updatedAt = updatedAt;
			}

			public string GetJsonDoc() { return jsonDoc; }
			public string GetDocId() { return docId; }
			public string GetCreatedAt() { return createdAt; }
			public string GetUpdatedAt() { return updatedAt; }
		}

		readonly IList<JSONDocument> jsonDocList;
		readonly int recordCount;

		internal Storage(IList<JSONDocument> jsonDocList, int recordCount)
		{
			this.jsonDocList = jsonDocList;
			this.recordCount = recordCount;
		}

		public IList<JSONDocument> GetJsonDocList() { return jsonDocList; }

		// For GetCountByQuery: the number of matching documents. Otherwise the number of documents listed.
		public int GetRecordCount() { return recordCount; }
	}
}
