// Stand-in for the App42 SDK's StorageService: the game's storage calls, answered at once by the in-process DocumentStore.
// A find of nothing fails with code 2601 (2608 for a query); an update or delete of nothing with 2601.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class StorageService
	{
		HashSet<string> selectKeys;
		Dictionary<string, string> metaHeaders;

		// The finds made through this service give only these keys of each document (an empty set: none).
		public void SetSelectKeys(HashSet<string> selectKeys)
		{
			this.selectKeys = selectKeys == null ? null : new HashSet<string>(selectKeys);
		}

		// Of the headers, "orderByDescending": key orders this service's finds by that key, highest first
		// (an explicit order-by argument wins).
		public void SetOtherMetaHeaders(Dictionary<string, string> headers)
		{
			metaHeaders = headers == null ? null : new Dictionary<string, string>(headers);
		}

		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
		{
			App42Server.Call(callBack, () => Answer(new List<DocumentStore.Doc> { DocumentStore.Insert(dbName, collectionName, json) }, null));
		}

		public void FindAllDocuments(string dbName, string collectionName, App42CallBack callBack)
		{
			FindAllDocuments(dbName, collectionName, -1, 0, callBack);
		}

		public void FindAllDocuments(string dbName, string collectionName, int max, int offset, App42CallBack callBack)
		{
			Find(dbName, collectionName, d => true, DocumentStore.NOT_FOUND, "No document", max, offset, null, false, callBack);
		}

		public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack)
		{
			string what = "No document with " + key + " = " + value;
			Find(dbName, collectionName, KeyIs(key, value), DocumentStore.NOT_FOUND, what, -1, 0, null, false, callBack);
		}

		public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
		{
			string what = "No document with id " + docId;
			Find(dbName, collectionName, d => d.docId == docId, DocumentStore.NOT_FOUND, what, -1, 0, null, false, callBack);
		}

		public void FindDocsWithQueryPagingOrderBy(string dbName, string collectionName, Query query, int max, int offset,
			string orderByKey, OrderByType orderByType, App42CallBack callBack)
		{
			Find(dbName, collectionName, d => query.Matches(d.json), DocumentStore.QUERY_NOT_FOUND, "No document for the query",
				max, offset, orderByKey, orderByType == OrderByType.DESCENDING, callBack);
		}

		// Answers a Storage whose GetRecordCount() is the number of matches; a count of 0 is an answer, not an error.
		public void GetCountByQuery(string dbName, string collectionName, Query query, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				lock (DocumentStore.sync)
				{
					List<DocumentStore.Doc> docs = DocumentStore.Collection(dbName, collectionName, false);
					int count = docs == null ? 0 : docs.Count(d => query.Matches(d.json));
					return new Storage(new List<Storage.JSONDocument>(), count);
				}
			});
		}

		// Replaces the JSON of every document whose key has that value (docId and createdAt stay; updatedAt is now).
		public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJsonDoc,
			App42CallBack callBack)
		{
			Update(dbName, collectionName, KeyIs(key, value), newJsonDoc, "No document with " + key + " = " + value, callBack);
		}

		public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string newJsonDoc, App42CallBack callBack)
		{
			Update(dbName, collectionName, d => d.docId == docId, newJsonDoc, "No document with id " + docId, callBack);
		}

		// Answers a Storage listing no documents.
		public void DeleteDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				lock (DocumentStore.sync)
				{
					List<DocumentStore.Doc> docs = DocumentStore.Collection(dbName, collectionName, false);
					if (docs == null || docs.RemoveAll(d => d.docId == docId) == 0)
						throw NotFound(DocumentStore.NOT_FOUND, "No document with id " + docId, dbName, collectionName);
					return new Storage(new List<Storage.JSONDocument>(), 0);
				}
			});
		}

		// A stored number or boolean matches its JSON text ("12", "true").
		static Func<DocumentStore.Doc, bool> KeyIs(string key, string value)
		{
			return d => d.json.ContainsKey(key) && global::JSONObject.Text(d.json[key]) == value;
		}

		static App42Exception NotFound(int code, string what, string dbName, string collectionName)
		{
			return new App42Exception(what + " in collection '" + collectionName + "' of database '" + dbName + "'.", code);
		}

		void Find(string dbName, string collectionName, Func<DocumentStore.Doc, bool> match, int notFoundCode, string what,
			int max, int offset, string orderByKey, bool descending, App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				lock (DocumentStore.sync)
				{
					List<DocumentStore.Doc> docs = DocumentStore.Collection(dbName, collectionName, false);
					IEnumerable<DocumentStore.Doc> found = docs == null ? new List<DocumentStore.Doc>() : docs.Where(match);
					string headerKey;
					if (orderByKey != null) found = DocumentStore.Order(found, orderByKey, descending);
					else if (metaHeaders != null && metaHeaders.TryGetValue("orderByDescending", out headerKey))
						found = DocumentStore.Order(found, headerKey, true);
					if (offset > 0) found = found.Skip(offset);
					if (max >= 0) found = found.Take(max);
					List<DocumentStore.Doc> page = found.ToList();
					if (page.Count == 0) throw NotFound(notFoundCode, what, dbName, collectionName);
					return Answer(page, selectKeys);
				}
			});
		}

		void Update(string dbName, string collectionName, Func<DocumentStore.Doc, bool> match, string newJsonDoc, string what,
			App42CallBack callBack)
		{
			App42Server.Call(callBack, () =>
			{
				string json = DocumentStore.Parse(newJsonDoc).ToJsonString();
				lock (DocumentStore.sync)
				{
					List<DocumentStore.Doc> docs = DocumentStore.Collection(dbName, collectionName, false);
					List<DocumentStore.Doc> found = docs == null ? new List<DocumentStore.Doc>() : docs.Where(match).ToList();
					if (found.Count == 0) throw NotFound(DocumentStore.NOT_FOUND, what, dbName, collectionName);
					DateTime now = DocumentStore.Stamp();
					foreach (DocumentStore.Doc doc in found)
					{
						doc.json = DocumentStore.Parse(json);
						doc.updatedAt = now;
					}
					return Answer(found, null);
				}
			});
		}

		static Storage Answer(List<DocumentStore.Doc> docs, HashSet<string> keys)
		{
			return new Storage(docs.Select(d => DocumentStore.Answer(d, keys)).ToList(), docs.Count);
		}
	}
}
