// Stand-in for the App42 SDK's storage Query: a key/value comparison, or two queries joined by AND/OR.
// Numbers compare as numbers when both sides are numbers, booleans as booleans, anything else by its text.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class Query
	{
		readonly string key;
		readonly JsonNode value;
		readonly Operator op;
		readonly Query left;
		readonly Query right;

		internal Query(string key, JsonNode value, Operator op)
		{
			if (op == Operator.AND || op == Operator.OR) throw new ArgumentException("AND/OR join queries; use QueryBuilder.CompoundOperator.");
			this.key = key;
			this.value = value;
			this.op = op;
		}

		internal Query(Query left, Operator op, Query right)
		{
			if (op != Operator.AND && op != Operator.OR) throw new ArgumentException("Queries are joined by AND or OR only.");
			this.left = left;
			this.op = op;
			this.right = right;
		}

		internal bool Matches(JsonObject doc)
		{
			if (op == Operator.AND) return left.Matches(doc) && right.Matches(doc);
			if (op == Operator.OR) return left.Matches(doc) || right.Matches(doc);
			JsonNode stored;
			if (!doc.TryGetPropertyValue(key, out stored)) return op == Operator.NOT_EQUALS;
			int c = Compare(stored, value);
			switch (op)
			{
				case Operator.EQUALS: return c == 0;
				case Operator.NOT_EQUALS: return c != 0;
				case Operator.GREATER_THAN: return c > 0;
				case Operator.LESS_THAN: return c < 0;
				case Operator.GREATER_THAN_EQUALTO: return c >= 0;
				default: return c <= 0;
			}
		}

		static int Compare(JsonNode a, JsonNode b)
		{
			JsonValueKind ka = Kind(a), kb = Kind(b);
			if (ka == JsonValueKind.Number && kb == JsonValueKind.Number) return Number(a).CompareTo(Number(b));
			if (IsBool(ka) && IsBool(kb)) return (ka == JsonValueKind.True).CompareTo(kb == JsonValueKind.True);
			return string.CompareOrdinal(global::JSONObject.Text(a) ?? "null", global::JSONObject.Text(b) ?? "null");
		}

		internal static JsonValueKind Kind(JsonNode node) { return node == null ? JsonValueKind.Null : node.GetValueKind(); }

		internal static bool IsBool(JsonValueKind kind) { return kind == JsonValueKind.True || kind == JsonValueKind.False; }

		internal static double Number(JsonNode node) { return double.Parse(node.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture); }
	}
}
