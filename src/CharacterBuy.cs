/// <summary>
/// What pieces and eggs cost: the player level needed to buy a piece, its gold price, the gold
/// to raise its level, and the egg prices.
/// </summary>
public class CharacterBuy
{
	private static CharacterBuy instance = null;
	public static CharacterBuy getInstance()
	{
		if (instance == null)
		{
			instance = new CharacterBuy();
		}
		return instance;
	}

	protected CharacterBuy()
	{
	}

	public int getMinLvToBuy(int charType)
	{
		return getBuyRow(charType)[0];
	}

	public int getBuyPrice(int charType)
	{
		return getBuyRow(charType)[1];
	}

	/// <summary>
	/// Going from level L to L+1 costs a fifth of the buy price times L. For a 200-gold piece at
	/// level 1, three levels cost 40 + 80 + 120 = 240.
	/// </summary>
	public int getLvUpPrice(int charType, int currentLv, int lvUpAmount)
	{
		int price = 0;
		for (int lv = currentLv; lv < currentLv + lvUpAmount; lv++)
		{
			price += getBuyPrice(charType) * lv / 5;
		}
		return price;
	}

	/// <summary>
	/// Egg 0 (normal) is paid in gold, eggs 1 (silver) and 2 (gold) in gems.
	/// </summary>
	public int getEggPrice(int eggType)
	{
		switch (eggType)
		{
		case Egg.EGG_TYPE_NORMAL:
			return 500;
		case Egg.EGG_TYPE_SIVLER:
			return 8;
		case Egg.EGG_TYPE_GOLD:
			return 18;
		default:
			return 0;
		}
	}

	/// <summary>
	/// {min. player level, gold price}, in the order the construction screen lists the pieces.
	/// ATK6, ATK7, ATK13, ATK17 and ATK21 are in neither the shop nor the eggs. An unknown type
	/// needs a level past the last one, so it can't be bought.
	/// </summary>
	private int[] getBuyRow(int charType)
	{
		switch (charType)
		{
		case CharacterType.ATK4:	return new int[]{1, 200};
		case CharacterType.ATK11:	return new int[]{1, 250};
		case CharacterType.ATK16:	return new int[]{2, 400};
		case CharacterType.ATK2:	return new int[]{2, 450};
		case CharacterType.ATK12:	return new int[]{3, 600};
		case CharacterType.ATK3:	return new int[]{3, 650};
		case CharacterType.ATK15:	return new int[]{4, 800};
		case CharacterType.ATK14:	return new int[]{5, 1000};
		case CharacterType.ATK18:	return new int[]{6, 1200};
		case CharacterType.ATK19:	return new int[]{7, 1400};
		case CharacterType.ATK20:	return new int[]{8, 1600};
		case CharacterType.ATK5:	return new int[]{9, 1800};
		case CharacterType.ATK8:	return new int[]{10, 2000};
		case CharacterType.ATK9:	return new int[]{11, 2200};
		case CharacterType.ATK10:	return new int[]{12, 2400};
		case CharacterType.ATK1:	return new int[]{13, 2600};
		case CharacterType.ATK6:
		case CharacterType.ATK7:
		case CharacterType.ATK13:
		case CharacterType.ATK17:
		case CharacterType.ATK21:	return new int[]{15, 3000};
		case CharacterType.DEF1:	return new int[]{2, 300};
		case CharacterType.DEF5:	return new int[]{3, 500};
		case CharacterType.DEF4:	return new int[]{4, 700};
		case CharacterType.DEF2:	return new int[]{5, 900};
		case CharacterType.DEF7:	return new int[]{6, 1100};
		case CharacterType.DEF6:	return new int[]{7, 1300};
		case CharacterType.DEF8:	return new int[]{8, 1500};
		case CharacterType.DEF3:	return new int[]{9, 1700};
		case CharacterType.BRICK1:	return new int[]{1, 100};
		case CharacterType.BRICK2:	return new int[]{2, 200};
		case CharacterType.BRICK3:	return new int[]{4, 400};
		case CharacterType.BRICK4:	return new int[]{6, 800};
		case CharacterType.BRICK5:	return new int[]{8, 1000};
		case CharacterType.BRICK6:	return new int[]{10, 1200};
		case CharacterType.BRICK7:	return new int[]{12, 1400};
		case CharacterType.HERO2:	return new int[]{5, 2000};
		case CharacterType.HERO5:	return new int[]{8, 3000};
		case CharacterType.HERO4:	return new int[]{11, 4000};
		case CharacterType.HERO3:	return new int[]{14, 5000};
		case CharacterType.HERO1:	return new int[]{17, 6000};
		case CarType.CAR1:			return new int[]{1, 500};
		case CarType.CAR2:			return new int[]{5, 1500};
		case CarType.CAR3:			return new int[]{10, 4000};
		case CarType.CAR4:			return new int[]{15, 8000};
		default:
			return new int[]{CharacterDataDb.MAX_LEVEL + 1, 0};
		}
	}
}
