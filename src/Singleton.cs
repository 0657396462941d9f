using UnityEngine;

/// <summary>
/// Base of the game's single objects. Instance finds the one in the scene, or creates it on its own object
/// that is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject singleton = new GameObject();
					instance = singleton.AddComponent<T>();
					singleton.name = "(singleton) " + typeof(T).ToString();
					DontDestroyOnLoad(singleton);
				}
			}
			return instance;
		}
	}
}
