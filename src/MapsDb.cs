using UnityEngine;

/// <summary>
/// The islands of the map: their order, how many fight points each has, the gold a fight point
/// gives and the AI constructions that defend it. A fight point is known by its island (bgType)
/// and its index on the island; the boss is the last index.
/// </summary>
public class MapsDb
{
	/// <summary>
	/// Island bgType shown on each map page.
	/// </summary>
	public int[] MapOrder = new int[]{1, 2, 3};

	// Local spots on the car: the core, the brick at the front, then the troops and last the
	// boss's hero. Pieces above the car drop onto it.
	private static readonly Vector2 CORE_POSITION = new Vector2(0, 3);
	private static readonly Vector2 BRICK_POSITION = new Vector2(2.5f, 3);
	private static readonly Vector2[] TROOP_POSITIONS = new Vector2[]{
		new Vector2(-2.5f, 3), new Vector2(-1, 5.5f), new Vector2(1, 5.5f), new Vector2(-2.5f, 6), new Vector2(1.5f, 8)};
	private static readonly Vector2 HERO_POSITION = new Vector2(0, 8);

	private static MapsDb instance = null;
	public static MapsDb getInstance()
	{
		if (instance == null)
		{
			instance = new MapsDb();
		}
		return instance;
	}

	protected MapsDb()
	{
	}

	/// <summary>
	/// The boss included: 5 on island 1, one more on each next island.
	/// </summary>
	public int getIslandFightPointCount(int bgType)
	{
		return bgType + 4;
	}

	/// <summary>
	/// 50 per island number plus 10 per point index, three times that for the boss. A point
	/// already won gives a fifth. Island 1: 50 to 80, boss 270.
	/// </summary>
	public int getFightPointGoldRewardsFromDb(int bgType, int pointIndex, int winNumber, bool isBoss)
	{
		int reward = 50 * bgType + 10 * pointIndex;
		if (isBoss)
		{
			reward *= 3;
		}
		if (winNumber > 0)
		{
			reward /= 5;
		}
		return reward;
	}

	/// <summary>
	/// One construction for a normal point, two for the boss. Each has the island's car, the core,
	/// a brick at the front and as many troops as the island's number, one more every two points,
	/// at most 5 (the boss also has a hero and rides the next car). The troops are at level 1 on
	/// the first point of island 1, one more every two points, three more each island, one more
	/// for the boss; the car and core stay at level 1. Every construction fits under its car's
	/// mass.
	/// </summary>
	public Construction[] getFightPointConstructionsFromDb(int bgType, int fightPointLv)
	{
		int bossLv = getIslandFightPointCount(bgType) - 1;
		bool isBoss = (fightPointLv >= bossLv);
		if (isBoss)
		{
			fightPointLv = bossLv;
		}

		int[] pieces = getIslandPieces(bgType);
		int[] troops = getIslandTroops(bgType);
		int level = (bgType - 1) * 3 + 1 + fightPointLv / 2 + (isBoss ? 1 : 0);
		int troopNum = bgType + fightPointLv / 2;

		if (!isBoss)
		{
			return new Construction[]{makeConstruction(pieces[0], pieces[2], -1, troops, fightPointLv, troopNum, level)};
		}
		return new Construction[]{
			makeConstruction(pieces[1], pieces[2], pieces[3], troops, fightPointLv, troopNum, level),
			makeConstruction(pieces[1], pieces[2], pieces[3], troops, fightPointLv + troopNum, troopNum, level)};
	}

	/// <summary>
	/// Troops are taken in turn from the island's list, starting at firstTroop. hero -1 means none.
	/// </summary>
	private Construction makeConstruction(int car, int brick, int hero, int[] troops, int firstTroop, int troopNum, int level)
	{
		troopNum = Mathf.Min(troopNum, TROOP_POSITIONS.Length);
		CharacterSimpleData[] items = new CharacterSimpleData[troopNum + ((hero == -1) ? 3 : 4)];
		int i = 0;
		for (; i < troopNum; i++)
		{
			items[i] = new CharacterSimpleData(troops[(firstTroop + i) % troops.Length], level, false, TROOP_POSITIONS[i], 0f);
		}
		items[i++] = new CharacterSimpleData(brick, level, false, BRICK_POSITION, 0f);
		if (hero != -1)
		{
			items[i++] = new CharacterSimpleData(hero, level, false, HERO_POSITION, 0f);
		}
		items[i++] = new CharacterSimpleData(CharacterType.CORE1, 1, false, CORE_POSITION, 0f);
		items[i++] = new CharacterSimpleData(car, 1, true, Vector2.zero, 0f);
		return new Construction("AI", items);
	}

	/// <summary>
	/// {car, the boss's car, brick, the boss's hero} of each island.
	/// </summary>
	private int[] getIslandPieces(int bgType)
	{
		switch (bgType)
		{
		case 1:
			return new int[]{CarType.CAR1, CarType.CAR2, CharacterType.BRICK1, CharacterType.HERO2};
		case 2:
			return new int[]{CarType.CAR2, CarType.CAR3, CharacterType.BRICK2, CharacterType.HERO5};
		default:
			return new int[]{CarType.CAR3, CarType.CAR4, CharacterType.BRICK3, CharacterType.HERO4};
		}
	}

	/// <summary>
	/// The troops the points of each island draw from, cheaper ones on the earlier islands.
	/// </summary>
	private int[] getIslandTroops(int bgType)
	{
		switch (bgType)
		{
		case 1:
			return new int[]{CharacterType.ATK4, CharacterType.ATK11, CharacterType.ATK16, CharacterType.ATK2, CharacterType.ATK12};
		case 2:
			return new int[]{CharacterType.ATK3, CharacterType.ATK15, CharacterType.DEF1, CharacterType.ATK14, CharacterType.DEF5, CharacterType.ATK18, CharacterType.DEF4};
		default:
			return new int[]{CharacterType.ATK19, CharacterType.DEF2, CharacterType.ATK20, CharacterType.ATK5, CharacterType.DEF7, CharacterType.ATK8, CharacterType.ATK9};
		}
	}
}
