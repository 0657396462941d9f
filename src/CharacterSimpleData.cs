/*
 * Holds a placed character's id, level, car flag, 2D position and Z rotation, and converts these
 * to and from a JSONObject.
 */
using UnityEngine;
using System.Globalization;

public class CharacterSimpleData
{
	public int id;
	public int level;
	public bool isCar;
	public Vector2 position;
	public float rotationZ;
	
	public CharacterSimpleData ()
	{
	}
	
	public CharacterSimpleData (int id, int level, bool isCar, Vector2 position, float rotationZ)
	{
		this.id = id;
		this.level = level;
		this.isCar = isCar;
		this.position = position;
		this.rotationZ = rotationZ;
	}
	
	public CharacterSimpleData (JSONObject json)
	{
		// Numbers are read as strings and converted with the invariant culture, matching the
		// ToString used in toJSON.
		Vector2 position = new Vector2 (System.Convert.ToSingle (json.getString ("positionX"), CultureInfo.InvariantCulture), System.Convert.ToSingle (json.getString ("positionY"), CultureInfo.InvariantCulture));
		this.id = System.Convert.ToInt32(json.getString ("id"));
		this.level = System.Convert.ToInt32(json.getString ("level"));
		// isCar is true only when the stored text is exactly "true"; any other text, including
		// "True", gives false.
		this.isCar = json.getString ("isCar").Equals ("true");
		this.position = position;
		this.rotationZ = System.Convert.ToSingle (json.getString ("rotationZ"), CultureInfo.InvariantCulture);
	}
	
	public JSONObject toJSON ()
	{
		JSONObject json = new JSONObject ();
		json.put ("id", id);
		json.put ("level", level);
		json.put ("isCar", isCar);
		// With no format string the shortest text is used, so a position of (1.5, -2) is written
		// as "1.5" and "-2", with a point on every device.
		json.put ("positionX", position.x.ToString (CultureInfo.InvariantCulture));
		json.put ("positionY", position.y.ToString (CultureInfo.InvariantCulture));
		json.put ("rotationZ", rotationZ.ToString (CultureInfo.InvariantCulture));
		return json;
	}
}
