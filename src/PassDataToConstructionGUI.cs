using UnityEngine;

/// <summary>
/// Pass data to construction GUI. While changing battle scene, an existance of "passingConstruction" in PassDataToConstructionGUI
/// will indicate a construction data transporting need.
/// </summary>
public class PassDataToConstructionGUI : MonoBehaviour{
    [HideInInspector]
	public Construction passingConstruction;
	
	[HideInInspector]
	public int indexOfOwnedConstructions;
  /// <summary>
  /// The first instance survives scene loads; any later copy finds more than one and destroys
  /// itself.
  /// </summary>
  void Awake () { 
    DontDestroyOnLoad (this);
    if (FindObjectsOfType(GetType()).Length > 1)
    {
      Destroy(gameObject);
    }  
  }
} 
