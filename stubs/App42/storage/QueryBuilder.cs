// Stand-in for the App42 SDK's storage QueryBuilder: builds key/value queries and joins them with AND/OR.
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	/// <summary>
	/// Values become JSON nodes in the Query; a null string stays null.
	/// </summary>
	public static class QueryBuilder
	{
		public static Query Build(string key, string value, Operator op) { return new Query(key, value == null ? null : JsonValue.Create(value), op); }
		public static Query Build(string key, int value, Operator op) { return new Query(key, JsonValue.Create(value), op); }
		public static Query Build(string key, bool value, Operator op) { return new Query(key, JsonValue.Create(value), op); }
		public static Query Build(string key, double value, Operator op) { return new Query(key, JsonValue.Create(value), op); }

		public static Query CompoundOperator(Query query1, Operator op, Query query2) { return new Query(query1, op, query2); }
	}
}
