/*
 * Unit tests that pin down the game's rules: warnings from a draining slider, score records and
 * averages, name validation, lower and upper limits on counts, the Escape key, and the player's
 * eating and running. Each test first clears saved progress through Session, so no test depends on
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

// The rules the jobs rest on.
public class RuleTests
{
	[Fact]
	public void SliderRaisesEachWarningOnceUntilRefilledAboveIt()
	{
		GameObject o = new GameObject("Slider");
		o.AddComponent<UIProgressBar>().fillImage = o.AddComponent<Image>();
		DecreasingSlider slider = o.AddComponent<DecreasingSlider>();
		int below30 = 0, below20 = 0, empty = 0;
		slider.SliderLessThan30 += () => below30++;
		slider.SliderLessThan20 += () => below20++;
		slider.SliderEmpty += () => empty++;
		slider.Init(100);

		// 100 − 75 leaves 25, which raises the below-30 warning. The next step to 24 must not
		// raise it again.
		slider.DecrementSliderValue(75);
		slider.DecrementSliderValue(1);
		Assert.Equal((1, 0), (below30, below20));
		// The value reaches 18 and then 17, so the below-20 warning fires once.
		slider.DecrementSliderValue(6);
		slider.DecrementSliderValue(1);
		Assert.Equal((1, 1), (below30, below20));
		// Refilling to 34 puts the value back above both thresholds, so the drops to 24 and 14
		// raise each warning a second time.
		slider.IncrementSliderValue(17);
		slider.DecrementSliderValue(10);
		slider.DecrementSliderValue(10);
		Assert.Equal((2, 2), (below30, below20));

		// Draining past empty stops at 0. The test expects SliderEmpty to have fired only once in
		// total, even after Refill and a second drain.
		slider.DecrementSliderValue(100);
		slider.Refill();
		slider.DecrementSliderValue(100);
		Assert.Equal(1, empty);
		Assert.Equal(0, slider.CurrentValue);
	}

	[Fact]
	public void ScoreKeepsTheRecordTheFlagAndATruncatedAverage()
	{
		Reset();
		MyDataController.UpdateScore(100, 2);
		Assert.True(MyDataController.IsMyNewHighestScore());
		// 51 is below the record of 100. The average is (100 + 51) / 2 = 75.5, which is truncated
		// to 75.
		MyDataController.UpdateScore(51, 1);
		Assert.False(MyDataController.IsMyNewHighestScore());
		Assert.Equal(75, MyDataController.GetAverageScore());
		// Matching the record of 100 does not count as a new record. The average is 251 / 3 =
		// 83.67, which becomes 83. The kills add up to 2 + 1 + 0 = 3.
		MyDataController.UpdateScore(100, 0);
		Assert.False(MyDataController.IsMyNewHighestScore());
		Assert.Equal(100, MyDataController.GetMyHighestScore());
		Assert.Equal(100, MyDataController.GetMyLastScore());
		Assert.Equal(83, MyDataController.GetAverageScore());
		Assert.Equal(3, MyDataController.GetMyTotalKills());
	}

	[Fact]
	public void BlankNamesAreRejected()
	{
		Reset();
		MyDataController.SetMyName("Rex");
		// A null, empty or whitespace-only name leaves the stored name as it was.
		MyDataController.SetMyName(null);
		MyDataController.SetMyName("");
		MyDataController.SetMyName("   ");
		Assert.Equal("Rex", MyDataController.GetMyName());
	}

	[Fact]
	public void CountsNeverGoBelowZeroAndUpgradesStopAtTheCap()
	{
		Reset();
		MyDataController.DecrementMyMagicItem(MagicType.kIceBall);
		MyDataController.DeductMushroom();
		MyDataController.DecrementPoints(10);
		// Eleven upgrades go past the cap, so the value must stay at 0.99.
		for (int i = 0; i < 11; i++)
			MyDataController.IncrementUpgradeValue(UpgradeType.kStamina);
		Assert.Equal(0, MyDataController.GetMyMagicItem(MagicType.kIceBall));
		Assert.Equal(0, MyDataController.GetMushrooms());
		Assert.Equal(0, MyDataController.GetMyPoints());
		Assert.Equal(0.99f, MyDataController.GetUpgradeValue(UpgradeType.kStamina));
	}

	[Fact]
	public void EscapeRestartsOnGameOverClosesTheMapOrQuits()
	{
		Start();
		Play.Run("tap Map");
		// With the map open, Escape closes it and leaves the time scale at 1.
		Assert.DoesNotContain("button CloseMap", Play.Run("key Escape"));
		Assert.Equal(1, Time.timeScale);

		Play.Run("tap Map");
		Play.Run("hide FullScreenMap");
		// With the map hidden, Escape quits the program.
		Play.Run("key Escape");
		Assert.True(Host.HasQuit);

		GameController before = GameController.SharedController();
		Play.Run("call PlayerController.Die");
		// After the player dies, Escape replaces the GameController.
		Assert.DoesNotContain("Game Over", Play.Run("key Escape"));
		Assert.NotSame(before, GameController.SharedController());
	}

	[Fact]
	public void PlayerEatsOnlyWhileEatingAndCannotRunWhileEatingOrDead()
	{
		Start();
		PlayerController player = Find<PlayerController>();
		player.EatEnd(true);
		Play.Run("wait 0");
		Assert.NotNull(FindObject("Meat"));
		// Fast running is blocked while eating and after death.
		player.EatStart();
		Assert.False(player.CanFastRun(true));
		player.EatEnd(false);
		Assert.True(player.CanFastRun(true));
		player.Die();
		Assert.False(player.CanFastRun(true));
	}
}
