// Stand-in for the org.json-style JSONArray the game uses: a JSON array kept in a System.Text.Json JsonArray.
using System.Text.Json.Nodes;

public class JSONArray
{
	internal readonly JsonArray node;

	public JSONArray() { node = new JsonArray(); }

	internal JSONArray(JsonArray node) { this.node = node; }

	public JSONArray put(string value) { return add(value == null ? null : JsonValue.Create(value)); }
	public JSONArray put(int value) { return add(JsonValue.Create(value)); }
	public JSONArray put(long value) { return add(JsonValue.Create(value)); }
	public JSONArray put(bool value) { return add(JsonValue.Create(value)); }
	public JSONArray put(float value) { return add(JsonValue.Create(JSONObject.CheckFinite(value))); }
	public JSONArray put(double value) { return add(JsonValue.Create(JSONObject.CheckFinite(value))); }
	public JSONArray put(JSONObject value) { return add(value == null ? null : JSONObject.Adopt(value.node)); }
	public JSONArray put(JSONArray value) { return add(value == null ? null : JSONObject.Adopt(value.node)); }

	JSONArray add(JsonNode value)
	{
		node.Add(value);
		return this;
	}

	// A JSONObject for an object element, a string for a string, a bool, an int/long/double for a number.
	public object get(int index) { return JSONObject.Unwrap(node[index]); }

	public int length() { return node.Count; }

	public int Count() { return node.Count; }

	public string toString() { return node.ToJsonString(JSONObject.writeOptions); }

	public override string ToString() { return toString(); }
}
