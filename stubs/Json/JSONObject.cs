// Stand-in for the org.json-style JSONObject the game uses: a JSON object kept in a System.Text.Json JsonObject.
// A missing key reads as null (getInt: 0); getString gives numbers and booleans as JSON writes them.
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	internal static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	internal readonly JsonObject node;

	public JSONObject() { node = new JsonObject(); }

	public JSONObject(string json)
	{
		node = JsonNode.Parse(json) as JsonObject;
		if (node == null) throw new FormatException("Not a JSON object: " + json);
	}

	internal JSONObject(JsonObject node) { this.node = node; }

	public JSONObject put(string key, string value) { return set(key, value == null ? null : JsonValue.Create(value)); }
	public JSONObject put(string key, int value) { return set(key, JsonValue.Create(value)); }
	public JSONObject put(string key, long value) { return set(key, JsonValue.Create(value)); }
	public JSONObject put(string key, bool value) { return set(key, JsonValue.Create(value)); }
	public JSONObject put(string key, float value) { return set(key, JsonValue.Create(CheckFinite(value))); }
	public JSONObject put(string key, double value) { return set(key, JsonValue.Create(CheckFinite(value))); }
	public JSONObject put(string key, JSONObject value) { return set(key, value == null ? null : Adopt(value.node)); }
	public JSONObject put(string key, JSONArray value) { return set(key, value == null ? null : Adopt(value.node)); }

	// As org.json: putting null takes the key away.
	JSONObject set(string key, JsonNode value)
	{
		if (value == null) node.Remove(key);
		else node[key] = value;
		return this;
	}

	public object get(string key) { return Unwrap(node[key]); }

	public string getString(string key) { return Text(node[key]); }

	public int getInt(string key)
	{
		JsonNode value = node[key];
		if (value == null) return 0;
		string text = Text(value);
		int i;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		return (int)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public JSONObject getJSONObject(string key)
	{
		JsonNode value = node[key];
		if (value == null) return null;
		if (!(value is JsonObject)) throw new InvalidCastException("JSONObject[\"" + key + "\"] is not a JSONObject.");
		return new JSONObject((JsonObject)value);
	}

	public JSONArray getJSONArray(string key)
	{
		JsonNode value = node[key];
		if (value == null) return null;
		if (!(value is JsonArray)) throw new InvalidCastException("JSONObject[\"" + key + "\"] is not a JSONArray.");
		return new JSONArray((JsonArray)value);
	}

	public string toString() { return node.ToJsonString(writeOptions); }

	public override string ToString() { return toString(); }

	// A node already inside another tree is copied; a free one is shared, as org.json shares what it is given.
	internal static JsonNode Adopt(JsonNode child) { return child.Parent == null ? child : child.DeepClone(); }

	internal static float CheckFinite(float value) { return (float)CheckFinite((double)value); }

	internal static double CheckFinite(double value)
	{
		if (double.IsNaN(value) || double.IsInfinity(value)) throw new ArgumentException("JSON does not allow non-finite numbers.");
		return value;
	}

	// A string's own text; any other value as JSON writes it (true, 12, 1.5, {...}).
	internal static string Text(JsonNode value)
	{
		if (value == null) return null;
		if (value.GetValueKind() == JsonValueKind.String) return value.GetValue<string>();
		return value.ToJsonString(writeOptions);
	}

	// Objects and arrays come back as JSONObject/JSONArray sharing the node; strings as string, booleans as bool,
	// numbers as int, long or double.
	internal static object Unwrap(JsonNode value)
	{
		if (value == null) return null;
		if (value is JsonObject) return new JSONObject((JsonObject)value);
		if (value is JsonArray) return new JSONArray((JsonArray)value);
		switch (value.GetValueKind())
		{
			case JsonValueKind.String: return value.GetValue<string>();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				string text = value.ToJsonString();
				int i;
				long l;
				if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
				return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			default: return null;
		}
	}
}
