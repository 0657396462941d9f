// Stand-in for UnityEngine.Resources: answers with what the host registered under a path (prefabs are
// engine assets, like scenes). Art that is asked for by type and not registered is a blank placeholder.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (Host.assets.TryGetValue(path, out asset) && !ReferenceEquals(asset, null))
			{
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				GameObject go = asset as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
				if (systemTypeInstance == typeof(Sprite) && asset is Texture2D) return Sprite.Blank(path);
			}
			if (systemTypeInstance == typeof(Sprite)) return Host.Placeholder(path, () => Sprite.Blank(path));
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return Host.Placeholder(path, () => Texture2D.Blank(path));
			if (systemTypeInstance == typeof(AudioClip)) return Host.Placeholder(path, () => AudioClip.Blank(path));
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

	}
}
