/// <summary>
/// Experience the player needs to go from one level to the next.
/// </summary>
public class UserLevelCalculate
{
	/// <summary>
	/// 100 at level 1 and 20 more each level (120 at level 2). The last level (the pieces' last,
	/// CharacterDataDb.MAX_LEVEL) can't be passed, so its bar never fills.
	/// </summary>
	public int expToUpALv(int level)
	{
		if (level >= CharacterDataDb.MAX_LEVEL)
		{
			return int.MaxValue;
		}
		return 100 + 20 * (level - 1);
	}
}
