/// <summary>
/// The six spells a player takes into battle (1 Water Torrent, 2 Pearl Spray, 3 Extension, 4 Heal
/// Defence, 5 Sound Wave, 6 Bring Down): their damage and gem cost at a player level, and their
/// text.
/// </summary>
public class AbilityData
{
	public AbilityData()
	{
	}

	/// <summary>
	/// Damage of one hit. Like the pieces, each player level above 1 adds a fifth of the level-1
	/// damage. Spells that do no damage give 0.
	/// </summary>
	public int demage(int abilityType, int playerLevel)
	{
		int baseDmg = getRow(abilityType)[0];
		return baseDmg * (4 + playerLevel) / 5;
	}

	/// <summary>
	/// Gems for one cast; one more every 10 player levels.
	/// </summary>
	public int gemNeeded(int abilityType, int playerLevel)
	{
		return getRow(abilityType)[1] + playerLevel / 10;
	}

	public string getDescription(int abilityType)
	{
		switch (abilityType)
		{
		case 1:
			return "Water Torrent: a torrent of water falls on the enemy troops. Its damage grows with your level.";
		case 2:
			return "Pearl Spray: sprays pearls across the enemy fortress and slows its troops.";
		case 3:
			return "Extension: your troops reach further with their attacks for a while.";
		case 4:
			return "Heal Defence: heals your defence troops and bricks.";
		case 5:
			return "Sound Wave: a wave of sound pushes the enemy shots back.";
		case 6:
			return "Bring Down: brings down the enemy troops at the front of their fortress.";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// {level-1 damage, gems}. An unknown type does nothing and costs nothing.
	/// </summary>
	private int[] getRow(int abilityType)
	{
		switch (abilityType)
		{
		case 1:	return new int[]{10, 2};
		case 2:	return new int[]{0, 1};
		case 3:	return new int[]{0, 2};
		case 4:	return new int[]{0, 1};
		case 5:	return new int[]{0, 1};
		case 6:	return new int[]{0, 3};
		default:	return new int[]{0, 0};
		}
	}
}
