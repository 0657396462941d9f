/// <summary>
/// The spells a player takes into battle (1 Meteor Shower, 2 Snow Blowing, 3 Cupid, 4 Gold Fish,
/// 5 Golden Wall, as AbilityCast's prefabs; any other has no effect and costs nothing): their damage
/// and gem cost at a player level, and their text, which says what AbilityCast's effect does.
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
			return "Meteor Shower: meteors fall on the enemy troops. Its damage grows with your level.";
		case 2:
			return "Snow Blowing: freezes every enemy troop for 3 seconds: they neither move nor attack.";
		case 3:
			return "Cupid: heals each of your troops and bricks by 30% of its full hp.";
		case 4:
			return "Gold Fish: hurts every enemy troop and brick. Its damage grows with your level.";
		case 5:
			return "Golden Wall: a golden wall stands in front of your fortress for 8 seconds and stops the enemy shots.";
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
		case 4:	return new int[]{5, 1};
		case 5:	return new int[]{0, 1};
		default:	return new int[]{0, 0};
		}
	}
}
