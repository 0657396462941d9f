// Part of the App42 stand-in (no SDK counterpart): the in-process document store behind StorageService and App42Server.
// Databases hold collections; a collection holds documents in insertion order, each with a docId and UTC times.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	internal static class DocumentStore
	{
		internal class Doc
		{
			public string docId;
			public JsonObject json;
			public DateTime createdAt;
			public DateTime updatedAt;
		}

		internal const int NOT_FOUND = 2601;
		internal const int QUERY_NOT_FOUND = 2608;
		internal const int BAD_REQUEST = 1400;

		internal static readonly object sync = new object();
		static readonly Dictionary<string, Dictionary<string, List<Doc>>> databases = new Dictionary<string, Dictionary<string, List<Doc>>>();
		static int lastId;

		internal static void Reset()
		{
			lock (sync)
			{
				databases.Clear();
				lastId = 0;
			}
		}

		// The collection's documents, or null if there is none (unless create).
		internal static List<Doc> Collection(string dbName, string collectionName, bool create)
		{
			Dictionary<string, List<Doc>> db;
			if (!databases.TryGetValue(dbName ?? "", out db))
			{
				if (!create) return null;
				databases[dbName ?? ""] = db = new Dictionary<string, List<Doc>>();
			}
			List<Doc> docs;
			if (!db.TryGetValue(collectionName ?? "", out docs) && create) db[collectionName ?? ""] = docs = new List<Doc>();
			return docs;
		}

		internal static JsonObject Parse(string json)
		{
			JsonObject obj = null;
			try { obj = JsonNode.Parse(json ?? "") as JsonObject; }
			catch (JsonException) { }
			if (obj == null) throw new App42Exception("The document is not a JSON object: " + json, BAD_REQUEST);
			return obj;
		}

		internal static DateTime Stamp() { return App42Server.Now().ToUniversalTime(); }

		internal static Doc Insert(string dbName, string collectionName, string json)
		{
			JsonObject obj = Parse(json);
			lock (sync)
			{
				DateTime now = Stamp();
				Doc doc = new Doc { docId = (++lastId).ToString("x24"), json = obj, createdAt = now, updatedAt = now };
				Collection(dbName, collectionName, true).Add(doc);
				return doc;
			}
		}

		internal static IList<Storage.JSONDocument> Snapshot(string dbName, string collectionName)
		{
			lock (sync)
			{
				List<Doc> docs = Collection(dbName, collectionName, false) ?? new List<Doc>();
				return docs.Select(d => Answer(d, null)).ToList();
			}
		}

		internal static bool SetUpdatedAt(string dbName, string collectionName, string docId, DateTime updatedAt)
		{
			lock (sync)
			{
				List<Doc> docs = Collection(dbName, collectionName, false);
				Doc doc = docs == null ? null : docs.Find(d => d.docId == docId);
				if (doc == null) return false;
				doc.updatedAt = updatedAt.ToUniversalTime();
				return true;
			}
		}

		// The document as a response gives it: only the selected keys when selectKeys is set (none for an empty set).
		internal static Storage.JSONDocument Answer(Doc doc, HashSet<string> selectKeys)
		{
			JsonObject json = doc.json;
			if (selectKeys != null)
			{
				json = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> field in doc.json)
					if (selectKeys.Contains(field.Key)) json[field.Key] = field.Value == null ? null : field.Value.DeepClone();
			}
			return new Storage.JSONDocument(doc.docId, json.ToJsonString(global::JSONObject.writeOptions), Time(doc.createdAt), Time(doc.updatedAt));
		}

		internal static string Time(DateTime utc) { return utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture); }

		// Stable order by a key's value: missing/null first, then numbers, strings, objects, arrays, booleans.
		internal static List<Doc> Order(IEnumerable<Doc> docs, string key, bool descending)
		{
			Comparer<JsonNode> comparer = Comparer<JsonNode>.Create(CompareForOrder);
			return descending ? docs.OrderByDescending(d => d.json[key], comparer).ToList() : docs.OrderBy(d => d.json[key], comparer).ToList();
		}

		static int CompareForOrder(JsonNode a, JsonNode b)
		{
			int ra = Rank(a), rb = Rank(b);
			if (ra != rb) return ra.CompareTo(rb);
			if (ra == 1) return Query.Number(a).CompareTo(Query.Number(b));
			if (ra == 5) return (Query.Kind(a) == JsonValueKind.True).CompareTo(Query.Kind(b) == JsonValueKind.True);
			return string.CompareOrdinal(global::JSONObject.Text(a), global::JSONObject.Text(b));
		}

		static int Rank(JsonNode node)
		{
			switch (Query.Kind(node))
			{
				case JsonValueKind.Number: return 1;
				case JsonValueKind.String: return 2;
				case JsonValueKind.Object: return 3;
				case JsonValueKind.Array: return 4;
				case JsonValueKind.True:
				case JsonValueKind.False: return 5;
				default: return 0;
			}
		}
	}
}
