using UnityEngine;

/// <summary>
/// Stats of every unit, brick, hero, core and car by level. Level 0 is the blueprint that the
/// construction screen reads masses from; a piece itself is at level 1 to MAX_LEVEL, and past
/// MAX_LEVEL there is no data (null).
/// </summary>
public class CharacterDataDb
{
	/// <summary>
	/// A piece can't be raised above the player's level, so this is also the last player level
	/// (see UserLevelCalculate).
	/// </summary>
	public const int MAX_LEVEL = 20;

	private static CharacterDataDb instance = null;
	public static CharacterDataDb getInstance()
	{
		if (instance == null)
		{
			instance = new CharacterDataDb();
		}
		return instance;
	}

	protected CharacterDataDb()
	{
	}

	/// <summary>
	/// Each level above 1 adds a fifth of the level-1 hp and damage, so level 6 has twice the
	/// level-1 values. Attack speed, move speed and mass are the same at every level; level 0 has
	/// the level-1 stats. Returns null for an unknown type or a level outside 0..MAX_LEVEL.
	/// </summary>
	public CharacterData getCharacterData(int characterType, int level)
	{
		if (level < 0 || level > MAX_LEVEL)
		{
			return null;
		}

		CharacterData data = getLevelOneData(characterType);
		if (data == null)
		{
			return null;
		}

		int lv = Mathf.Max(level, 1);
		data.hp = data.hp * (4 + lv) / 5;
		data.dmg = data.dmg * (4 + lv) / 5;
		data.level = level;
		return data;
	}

	/// <summary>
	/// A placed piece with its stats, at the level stored in its construction. A player's troop
	/// (the own one, or a PvP opponent's) is asked for with that player's level, which its pieces
	/// don't go above. The result keeps the piece's position and rotation.
	/// </summary>
	public CharacterData getCharacterData(CharacterSimpleData simpleData, bool limitToPlayerLevel, int playerLevel)
	{
		int level = simpleData.level;
		if (limitToPlayerLevel)
		{
			level = Mathf.Min(level, playerLevel);
		}
		level = Mathf.Clamp(level, 1, MAX_LEVEL);

		CharacterData data = getCharacterData(simpleData.id, level);
		if (data != null)
		{
			data.position = simpleData.position;
			data.rotationZ = simpleData.rotationZ;
		}
		return data;
	}

	/// <summary>
	/// Level-1 stats: hp, dmg, attack speed (10 / speed seconds between attacks), move speed and
	/// mass. A car's mass is the load it carries: the pieces' masses must fit under it.
	/// </summary>
	private CharacterData getLevelOneData(int characterType)
	{
		switch (characterType)
		{
		case CharacterType.ATK1:	return new CharacterData(characterType, 60, 6, 5, 1, 5, 1, 0);
		case CharacterType.ATK2:	return new CharacterData(characterType, 45, 8, 4, 1, 4, 1, 0);
		case CharacterType.ATK3:	return new CharacterData(characterType, 40, 4, 9, 1, 3, 1, 0);
		case CharacterType.ATK4:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.ATK5:	return new CharacterData(characterType, 50, 3, 6, 1, 4, 1, 0);
		case CharacterType.ATK6:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.ATK7:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.ATK8:	return new CharacterData(characterType, 50, 4, 6, 1, 4, 1, 0);
		case CharacterType.ATK9:	return new CharacterData(characterType, 50, 4, 6, 1, 4, 1, 0);
		case CharacterType.ATK10:	return new CharacterData(characterType, 55, 5, 6, 1, 4, 1, 0);
		case CharacterType.ATK11:	return new CharacterData(characterType, 35, 2, 10, 1, 2, 1, 0);
		case CharacterType.ATK12:	return new CharacterData(characterType, 50, 5, 6, 1, 3, 1, 0);
		case CharacterType.ATK13:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.ATK14:	return new CharacterData(characterType, 45, 5, 7, 1, 4, 1, 0);
		case CharacterType.ATK15:	return new CharacterData(characterType, 60, 5, 6, 1, 4, 1, 0);
		case CharacterType.ATK16:	return new CharacterData(characterType, 40, 3, 8, 1, 3, 1, 0);
		case CharacterType.ATK17:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.ATK18:	return new CharacterData(characterType, 50, 5, 7, 1, 4, 1, 0);
		case CharacterType.ATK19:	return new CharacterData(characterType, 55, 6, 5, 1, 5, 1, 0);
		case CharacterType.ATK20:	return new CharacterData(characterType, 70, 9, 4, 1, 6, 1, 0);
		case CharacterType.ATK21:	return new CharacterData(characterType, 35, 3, 7, 1, 3, 1, 0);
		case CharacterType.DEF1:	return new CharacterData(characterType, 80, 1, 5, 1, 3, 1, 0);
		case CharacterType.DEF2:	return new CharacterData(characterType, 70, 2, 6, 1, 3, 1, 0);
		case CharacterType.DEF3:	return new CharacterData(characterType, 90, 4, 5, 1, 5, 1, 0);
		case CharacterType.DEF4:	return new CharacterData(characterType, 60, 3, 5, 1, 3, 1, 0);
		case CharacterType.DEF5:	return new CharacterData(characterType, 100, 1, 5, 1, 4, 1, 0);
		case CharacterType.DEF6:	return new CharacterData(characterType, 70, 3, 6, 1, 4, 1, 0);
		case CharacterType.DEF7:	return new CharacterData(characterType, 80, 1, 4, 1, 4, 1, 0);
		case CharacterType.DEF8:	return new CharacterData(characterType, 120, 1, 4, 1, 5, 1, 0);
		// Bricks neither attack nor move.
		case CharacterType.BRICK1:	return new CharacterData(characterType, 80, 0, 0, 0, 2, 1, 0);
		case CharacterType.BRICK2:	return new CharacterData(characterType, 150, 0, 0, 0, 3, 1, 0);
		case CharacterType.BRICK3:	return new CharacterData(characterType, 250, 0, 0, 0, 4, 1, 0);
		case CharacterType.BRICK4:	return new CharacterData(characterType, 400, 0, 0, 0, 6, 1, 0);
		case CharacterType.BRICK5:	return new CharacterData(characterType, 60, 0, 0, 0, 3, 1, 0);
		case CharacterType.BRICK6:	return new CharacterData(characterType, 120, 0, 0, 0, 3, 1, 0);
		case CharacterType.BRICK7:	return new CharacterData(characterType, 120, 0, 0, 0, 3, 1, 0);
		case CarType.CAR1:			return new CharacterData(characterType, 0, 0, 0, 0, 12, 1, 0);
		case CarType.CAR2:			return new CharacterData(characterType, 0, 0, 0, 0, 20, 1, 0);
		case CarType.CAR3:			return new CharacterData(characterType, 0, 0, 0, 0, 30, 1, 0);
		case CarType.CAR4:			return new CharacterData(characterType, 0, 0, 0, 0, 45, 1, 0);
		case CharacterType.HERO1:	return new CharacterData(characterType, 220, 12, 6, 1, 8, 1, 0);
		case CharacterType.HERO2:	return new CharacterData(characterType, 200, 8, 6, 1, 6, 1, 0);
		case CharacterType.HERO3:	return new CharacterData(characterType, 240, 10, 7, 1, 8, 1, 0);
		case CharacterType.HERO4:	return new CharacterData(characterType, 200, 11, 6, 1, 7, 1, 0);
		case CharacterType.HERO5:	return new CharacterData(characterType, 180, 9, 7, 1, 6, 1, 0);
		// Every construction has exactly one core, so it weighs nothing.
		case CharacterType.CORE1:	return new CharacterData(characterType, 500, 0, 0, 0, 0, 1, 0);
		default:
			return null;
		}
	}
}
