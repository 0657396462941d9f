// Stand-in for UnityEngine.HideFlags (kept only so assets can be marked; the stand-in ignores it).
namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
