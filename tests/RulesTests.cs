/*
 * Checks single game rules without playing through the menus: speed-star thresholds, unlocking
 * levels from stars, time formatting, clamping of parking accuracy, and aspect-ratio flags. Most
 * tests build their object directly. The accuracy test plays into Level1 and reads the private
 * currAccuracymeter by reflection after each CheckTwoRectUnion call.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, straight on the game classes.</summary>
public class RulesTests : GameTest
{
	[Fact]
	public void SpeedStarsFollowTheLevelsThresholdsInclusive()
	{
		Globals g = NewGlobals();
		g.CurrentLiga = 2;
		g.CurreltLevel = 3;
		// Index 12 for league 2, level 3 is consistent with (league - 1) × 10 + (level - 1). The
		// z, y and x limits give three, two and one stars, and each limit is inclusive.
		g.gameLeagueSpeed[12] = new Vector3(60, 45, 30);
		Assert.Equal(3, g.GetSpeedStar(30));
		Assert.Equal(2, g.GetSpeedStar(31));
		Assert.Equal(2, g.GetSpeedStar(45));
		Assert.Equal(1, g.GetSpeedStar(46));
		Assert.Equal(1, g.GetSpeedStar(60));
		Assert.Equal(0, g.GetSpeedStar(61));
	}

	[Fact]
	public void TwoStarsUnlockTheNextLevelNineAlsoTenAndStarsNeverDrop()
	{
		Globals g = NewGlobals();
		g.gameLeagueStar[1, 0] = 2;
		g.gameLeagueStar[1, 2] = 1;
		g.gameLeague[1, 7] = 1;
		g.gameLeagueStar[1, 7] = 3;
		// One frame runs the unlock pass. Two stars on level 1 open level 2, and one star on level
		// 3 opens nothing. Three stars on the open level 8 leave levels 9 and 10 both open.
		Engine.Frame();
		Assert.Equal(1, g.gameLeague[1, 1]);
		Assert.Equal(0, g.gameLeague[1, 2]);
		Assert.Equal(0, g.gameLeague[1, 3]);
		Assert.Equal(1, g.gameLeague[1, 8]);
		Assert.Equal(1, g.gameLeague[1, 9]);

		g.CurrentLiga = 2;
		g.CurreltLevel = 1;
		// SetStars keeps the higher count: 1 leaves the stored 2, and 3 replaces it.
		g.SetStars(1);
		Assert.Equal(2, g.gameLeagueStar[1, 0]);
		g.SetStars(3);
		Assert.Equal(3, g.gameLeagueStar[1, 0]);
	}

	[Fact]
	public void FormattedTimeShowsWholeSecondsAndHundredths()
	{
		GameMain main = new GameObject("Player").AddComponent<GameMain>();
		Assert.Equal("00:12:34", main.GetFormattedTime(12.34f));
		// 75.5 seconds is 1 minute, 15 seconds and 50 hundredths.
		Assert.Equal("01:15:50", main.GetFormattedTime(75.5f));
	}

	[Fact]
	public void AccuracyIsClampedBetweenZeroAndHundred()
	{
		Player.Start(1920, 1080);
		OpenLeague("NoviceButton");
		Play("click Level1", "wait 0.05", "click StartlButton");
		GameMain main = Get<GameMain>("Player");
		Collider target = Get<BoxCollider>("ParkingTarget");
		FieldInfo accuracy = typeof(GameMain).GetField("currAccuracymeter", BindingFlags.Instance | BindingFlags.NonPublic);

		Play("place truck_speedy 0 0 40");
		main.CheckTwoRectUnion(target);
		// Centred on the target gives 100, and a 1.25 sideways offset gives 82. The far placement
		// gives 0 rather than a negative value.
		Assert.Equal(100, accuracy.GetValue(main));
		Play("place truck_speedy 1.25 0 40");
		main.CheckTwoRectUnion(target);
		Assert.Equal(82, accuracy.GetValue(main));
		Play("place truck_speedy 3.5 0 47.5");
		main.CheckTwoRectUnion(target);
		Assert.Equal(0, accuracy.GetValue(main));
	}

	[Fact]
	public void AspectRatioPicksTheLayoutFlags()
	{
		// A 3:2 screen sets bNormal, 16:10 sets b16per10, and 4:3 sets none of the three flags.
		Player.Start(1440, 960);
		Assert.True(Global.bNormal && !Global.bIphone5 && !Global.b16per10);
		Player.Start(1920, 1200);
		Assert.True(Global.b16per10 && !Global.bIphone5 && !Global.bNormal);
		Player.Start(1024, 768);
		Assert.False(Global.bNormal || Global.bIphone5 || Global.b16per10);
	}
}
