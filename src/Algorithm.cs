/// <summary>
/// Game formulas: extra mass of repeated pieces, car crash damage and acceleration, and the PvP
/// gold.
/// </summary>
public static class Algorithm
{
	/// <summary>
	/// Each copy of a type already on the car adds a tenth of the base mass to the next one,
	/// truncated: a mass-3 red wizard costs 3 for each of its first four copies (the start battle
	/// tutorial fills the mass-12 car with four), then 4. 0 when none is placed yet.
	/// </summary>
	public static int getCharExtraMass(float baseMass, int copiesAlreadyPlaced)
	{
		return (int)(baseMass * copiesAlreadyPlaced / 10);
	}

	/// <summary>
	/// Damage a crash does to every piece of the other car (the core takes ten times this). Each
	/// turbo on the hitting car adds 5.
	/// </summary>
	public static int getCarCrashDmg(int turboNum)
	{
		return 5 + 5 * turboNum;
	}

	/// <summary>
	/// 1 without turbo, as CarMoveHandler starts; each turbo adds half of that.
	/// </summary>
	public static float getAccelerationOfCar(int turboNum)
	{
		return 1.0f + 0.5f * turboNum;
	}

	/// <summary>
	/// Gold for beating a player: 100 plus half the player's ranking score (a new account's 200
	/// gives 200).
	/// </summary>
	public static float pvpGoldRewards(float rankScore)
	{
		return 100.0f + rankScore / 2;
	}

	/// <summary>
	/// Gold the PvP panel charges to look for another player.
	/// </summary>
	public static int pvpPanelSearchNextMoney()
	{
		return 50;
	}
}
