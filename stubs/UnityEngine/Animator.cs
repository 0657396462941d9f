// Stand-in for UnityEngine.Animator: animations are not played; the triggers and parameters set are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[System.NonSerialized] public readonly List<string> triggers = new List<string>();
		[System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void Play(string stateName) { triggers.Add(stateName); }
	}
}
