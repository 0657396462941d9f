// Stand-in for UnityEngine.Material and Shader: a colour and named float/colour values, kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; foreach (var kv in source.values) values[kv.Key] = kv.Value; }
		public Material(Shader shader) { this.shader = shader; }

		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader; Unity returns null when no such shader exists.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}
}
