/// <summary>
/// Prefab paths under a Resources folder for each island (bgType 1 to Const.ISLAND_NUM): the
/// battle background, which has a child "wallBot" with a BoxCollider2D the cars stand on, and the
/// island on the map.
/// </summary>
public static class BgType
{
	private const string PREFIX_BG = "backgrounds/";
	private const string PREFIX_ISLAND = "islands/";

	/// <summary>
	/// Returns null for a bgType with no island.
	/// </summary>
	public static string getResourceFileName(int bgType)
	{
		string name = getName(bgType);
		return (name == null) ? null : PREFIX_BG + "bg_" + name;
	}

	public static string getIslandResourceFileName(int bgType)
	{
		string name = getName(bgType);
		return (name == null) ? null : PREFIX_ISLAND + "island_" + name;
	}

	private static string getName(int bgType)
	{
		switch (bgType)
		{
		case 1:
			return "forest";
		case 2:
			return "egypt";
		case 3:
			return "iceland";
		default:
			return null;
		}
	}
}
