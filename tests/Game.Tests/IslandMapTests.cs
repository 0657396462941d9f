using UnityEngine;
using Xunit;

/// <summary>The island map: the top bar, the level bar, the islands and their fight points.</summary>
public class IslandMapTests : GameTest
{
	[Fact]
	public void TheMapShowsTheAccountAndTheFirstIslandsFightPoints()
	{
		IslandScene.SkipTutorials();
		IslandGM gm = IslandScene.NewPlayer("Alice");
		Assert.NotNull(gm);
		Assert.Equal(OwnedMoney.NEW_ACCT_GOLD.ToString(), IslandScene.TopBarText("gold_bar"));
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM.ToString(), IslandScene.TopBarText("gem_bar"));
		Assert.Equal("20/20", IslandScene.TopBarText("energy_bar"));
		IslandState island = IslandScene.Island();
		Assert.Equal(1, island.bgType);
		Assert.Equal(FightPoint.STATE_ACTIVATED, island.fightPoints[0].state);
		Assert.Equal(FightPoint.STATE_ACTIVATED, island.fightPoints[2].state);
		Assert.Equal(FightPoint.STATE_LOCKED, island.fightPoints[3].state);
		AssertNoErrors();
	}
}
