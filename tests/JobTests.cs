/*
 * Drives the game's scene through text commands to Play ("call", "tap", "wait", "show", "hide",
 * "key") and checks the screen dump each command returns, along with values read back from
 * MyDataController and PlayerPrefs. Each test first calls Reset or Start from Session. Tests that
 * need seeded data call Reset, set values through MyDataController, then call Play.Start so the
 * scene reads them. Waits are in seconds and add up within a test, so each later expectation
 * depends on the earlier waits. Screen lines take forms such as "text Name: value", "bar Name:
 * 0.00" and "button Name"; sound lines come from the stub AudioSource.
 */
using UnityEngine;
using Xunit;
using static Session;

// One test for each job the game offers, through the scene as the start program builds it.
public class JobTests
{
	[Fact]
	public void StartShowsTheHudAndPlaysMusic()
	{
		Reset();
		// With 2500 points the HUD is expected to show level 3 with 3000 as the next threshold.
		// The one fireball added shows its button, and ice balls, never added, show none.
		MyDataController.IncrementPoints(2500);
		MyDataController.IncrementMyMagicItem(MagicType.kFireball, 1);
		MyDataController.IncrementMushroomCount(2);
		string s = Play.Start();
		Assert.Contains("sound: gameplayDayClips", s);
		Assert.Contains("text Level: 3\n", s);
		Assert.Contains("text Currency: 2500/3000\n", s);
		Assert.Contains("text MushroomCount: 2\n", s);
		Assert.Contains("button Fireballs\n", s);
		Assert.DoesNotContain("button IceBall", s);
		Assert.Contains("bar Health: 1.00\n", s);
		Assert.Contains("bar Hunger: 0.80\n", s);
		Assert.Contains("bar Thirst: 0.80\n", s);
		Assert.Contains("bar Stamina: 1.00\n", s);
	}

	[Fact]
	public void HungerAndThirstDrainWarnAndKill()
	{
		Start();
		// The implied drain is 0.002 per second: 0.80 falls to 0.68 over 60 seconds.
		Assert.Contains("bar Hunger: 0.68\n", Play.Run("wait 60"));
		// Waits add up, so the hunger warning is expected by 251 seconds in total. The thirst
		// warning is expected by 501, and death falls between 741 and 761.
		Assert.Contains("text FlashingMessage: Your Character is getting hungry!", Play.Run("wait 191"));
		Play.Run("call GameUI.RefillHunger");
		Assert.Contains("text FlashingMessage: Your Character is getting thirsty!", Play.Run("wait 250"));
		Assert.DoesNotContain("Game Over", Play.Run("wait 240"));
		Assert.Contains("text GameOverTitle: Game Over", Play.Run("wait 20"));
	}

	[Fact]
	public void DamageLowersHealthUntilDeathUnlessInvincible()
	{
		Start();
		// Health bars read as fractions of 100 here: 50 damage takes 1.00 to 0.50, and 35 more
		// leaves 0.15, which brings up the low-energy message and its sound.
		Assert.Contains("bar Health: 0.50\n", Play.Run("call PlayerController.TakeDamage 50"));
		string s = Play.Run("call PlayerController.TakeDamage 35");
		Assert.Contains("text FlashingMessage: Energy Low, Hunt Now!", s);
		Assert.Contains("sound: energyLowClip", s);
		// While invincibility lasts 5 seconds, 15 damage leaves the bar at 0.15. After a 5.1
		// second wait the same 15 damage takes it to 0.00 and ends the game.
		Find<PlayerController>().ApplyMagic(MagicType.kInvincibility, 5);
		Assert.Contains("bar Health: 0.15\n", Play.Run("call PlayerController.TakeDamage 15"));
		Play.Run("wait 5.1");
		s = Play.Run("call PlayerController.TakeDamage 15");
		Assert.Contains("bar Health: 0.00\n", s);
		Assert.Contains("text GameOverTitle: Game Over", s);
		Assert.Equal(1, PlayerPrefs.GetInt("gameOverCount"));
	}

	[Fact]
	public void FastRunDrainsStaminaWhileHeld()
	{
		Start();
		Play.Run("call GameUI.OnFastRunPressed");
		// Holding fast run drains 0.10 stamina per second, so 1.00 becomes 0.80 after 2 seconds.
		Assert.Contains("bar Stamina: 0.80\n", Play.Run("wait 2"));
		string s = Play.Run("wait 20");
		// The regex allows for float drift. After 22 seconds held, stamina rests just above zero,
		// not at 0.
		Assert.Matches("bar Stamina: 0.0[1-3]\n", s);
		Play.Run("call GameUI.OnFastRunReleased");
		// Two seconds after release, stamina climbs back by about 0.10, to between 0.11 and 0.13.
		Assert.Matches("bar Stamina: 0.1[1-3]\n", Play.Run("wait 2"));
	}

	[Fact]
	public void EatingFoodRefillsHungerAndCompletesItsQuest()
	{
		Assert.Contains("button Eat\n", Start());
		Assert.NotNull(FindObject("MeatMapItem"));
		Play.Run("call GameUI.OnEatPressed");
		// Eating takes 2 seconds, so halfway through the progress bar reads 0.50. The 1.1 second
		// wait that follows goes past the end.
		Assert.Contains("bar EatProgress: 0.50\n", Play.Run("wait 1"));
		string s = Play.Run("wait 1.1");
		Assert.Contains("bar Hunger: 1.00\n", s);
		// The 200 points come from the food quest, which the Eat button, the meat and its map
		// marker all vanish with.
		Assert.Contains("text Currency: 200/1000\n", s);
		Assert.Contains("text FlashingMessage: Quest Complete!", s);
		Assert.Contains("sound: questCompleteClip", s);
		Assert.DoesNotContain("button Eat\n", s);
		Assert.Null(FindObject("Meat"));
		Assert.Null(FindObject("MeatMapItem"));
	}

	[Fact]
	public void DrinkingRefillsThirstAndCompletesTheWaterQuestOnce()
	{
		Assert.Contains("button Drink\n", Start());
		Play.Run("call GameUI.OnDrinkPressed");
		string s = Play.Run("wait 5");
		Assert.Contains("bar Thirst: 1.00\n", s);
		// Drinking completes the water quest for 100 points, and its WaterQuest component is gone
		// afterwards, so it cannot pay twice.
		Assert.Contains("text Currency: 100/1000\n", s);
		Assert.Null(Find<WaterQuest>());
	}

	[Fact]
	public void AttackKillsPreyForPointsAndHealthAndJumpLands()
	{
		Reset();
		MyDataController.IncrementPoints(950);
		Play.Start();
		// Health is dropped to 0.50 first, so the 0.80 after the kill shows the prey restoring
		// 0.30.
		Play.Run("call PlayerController.TakeDamage 50");
		string s = Play.Run("tap Attack");
		Assert.Contains("sound: buttonTapClip", s);
		Assert.Contains("text Level: 2\n", s);
		// 950 points plus 100 for the kill gives 1050, which crosses the level 2 threshold with
		// 2000 as the next one.
		Assert.Contains("text Currency: 1050/2000\n", s);
		Assert.Contains("text FlashingMessage: Level Up!!!", s);
		Assert.Contains("bar Health: 0.80\n", s);
		Assert.Null(FindObject("Boar"));
		Play.Run("call PlayerController.Die");
		Assert.Equal(1, MyDataController.GetMyTotalKills());

		// A fresh scene for the jump check. The jump lifts the player to a height of 2, and after
		// one second the player is back on the ground.
		Play.Start();
		Play.Run("tap Jump");
		Assert.Equal(2, Find<PlayerController>().transform.position.y);
		Play.Run("wait 1");
		Assert.Equal(0, Find<PlayerController>().transform.position.y);
	}

	[Fact]
	public void MagicButtonUsesAnItemAndKillsPreyInRange()
	{
		Reset();
		MyDataController.IncrementMyMagicItem(MagicType.kFireball, 2);
		Play.Start();
		string s = Play.Run("tap Fireballs");
		// Reset left no points, so the 300 shown are what killing the Velociraptor in range pays.
		// One fireball remains, so its button stays.
		Assert.Contains("text Currency: 300/1000\n", s);
		Assert.Contains("button Fireballs\n", s);
		Assert.Null(FindObject("Velociraptor"));
		// The second tap uses the last fireball, which removes the button and leaves a stored
		// count of 0.
		Assert.DoesNotContain("button Fireballs\n", Play.Run("tap Fireballs"));
		Assert.Equal(0, MyDataController.GetMyMagicItem(MagicType.kFireball));
	}

	[Fact]
	public void MushroomTamesTheAnimalInReach()
	{
		Start();
		string s = Play.Run("tap Mushroom");
		// One tap uses a mushroom and pays 500 for taming, and the tamed animal's hint arrow is
		// destroyed.
		Assert.Contains("text MushroomCount: 2\n", s);
		Assert.Contains("text Currency: 500/1000\n", s);
		Assert.Contains("sound: tamedClip", s);
		Assert.Null(FindObject("MushroomArrow"));
		Play.Run("tap Mushroom");
		Play.Run("tap Mushroom");
		// The fourth tap, made with no mushrooms left, still shows 0, so the count does not go
		// below zero.
		Assert.Contains("text MushroomCount: 0\n", Play.Run("tap Mushroom"));
	}

	[Fact]
	public void PauseStopsTimeAndEscapeResumes()
	{
		Start();
		Assert.Contains("text PauseTitle: Paused", Play.Run("tap Pause"));
		Assert.Equal(0, Time.timeScale);
		// Escape toggles pause: the first press resumes with timeScale back at 1, and the second
		// shows the pause panel again.
		Assert.DoesNotContain("PauseTitle", Play.Run("key Escape"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("PauseTitle", Play.Run("key Escape"));
		Assert.DoesNotContain("PauseTitle", Play.Run("tap No"));
		Assert.True(GameController.SharedController().IsGameActive);
	}

	[Fact]
	public void MapOpensAtThePlayerAndEveryThirdOpenShowsAnAd()
	{
		Start();
		Play.Run("tap Map");
		Assert.Equal(Find<PlayerController>().transform.position, Find<FullScreenMap>().targetMarker.position);
		Assert.Equal(0, Time.timeScale);
		Play.Run("tap CloseMap");
		Assert.Equal(1, Time.timeScale);
		Play.Run("tap Map");
		Play.Run("tap CloseMap");
		// Only the third opening of the map brings the interstitial ad; the first two do not.
		Assert.Contains("ad: interstitial", Play.Run("tap Map"));
		Play.Run("tap CloseMap");

		Assert.Contains("button UpgradeHealth", Play.Run("tap Upgrades"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find<GameUI>().IsInGamePanelShowing);
		// While the upgrade shop is the in-game panel, Escape is expected not to bring up the
		// pause panel.
		Assert.DoesNotContain("PauseTitle", Play.Run("key Escape"));
		Assert.Contains("button Pause", Play.Run("tap CloseShop"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HighFlyLiftsAndLowersThePlayer()
	{
		Start();
		Play.Run("call GameUI.OnStartHighFly");
		// High fly puts the player at a height of 30, and ending it brings the player back to 0.
		Assert.Equal(30, Find<PlayerController>().transform.position.y);
		Play.Run("call GameUI.OnEndHighFly");
		Assert.Equal(0, Find<PlayerController>().transform.position.y);
	}

	[Fact]
	public void PortButtonPortsToTheNextPlace()
	{
		Start();
		Play.Run("show Port");
		string s = Play.Run("tap Port");
		// Porting is expected to put the player exactly at (100, 0, 0), with its message and
		// sound, and to hide the Port button.
		Assert.Equal(new Vector3(100, 0, 0), Find<PlayerController>().transform.position);
		Assert.Contains("text FlashingMessage: Ported!!", s);
		Assert.Contains("sound: portClip", s);
		Assert.DoesNotContain("button Port\n", s);
	}

	[Fact]
	public void QuestTitleShowsAndFades()
	{
		Assert.Contains("text QuestTitle: Drink from the lake\n", Start());
		// The quest title is fully faded, at alpha 0.00, after 3.1 seconds.
		Assert.Contains("text QuestTitle: Drink from the lake (alpha 0.00)", Play.Run("wait 3.1"));
	}

	[Fact]
	public void AdsCountDownAndShowUnlessRemoved()
	{
		Start();
		// The countdown text is up by 181 seconds and the ad shows by 186. Showing it clears the
		// countdown and does not pause the game.
		Assert.Contains("text AdCountdown: Ad will show in", Play.Run("wait 181"));
		string s = Play.Run("wait 5");
		Assert.Contains("ad: interstitial", s);
		Assert.DoesNotContain("AdCountdown", s);
		Assert.DoesNotContain("PauseTitle", s);

		Reset();
		MyDataController.PurchaseRemoveAds();
		Play.Start();
		// With ads removed, no "ad:" line appears in 190 seconds, past the point where the ad
		// showed before.
		Assert.DoesNotContain("ad:", Play.Run("wait 190"));
	}

	[Fact]
	public void GameOverSavesTheScoreAndOffersItsButtons()
	{
		Start();
		Play.Run("tap Attack");
		string s = Play.Run("call PlayerController.Die");
		Assert.Contains("button Restart\nbutton MoreGames\nbutton BonusPoints\nbutton Respawn\nbutton RemoveAds\n", s);
		Assert.DoesNotContain("ResetBosses", s);
		// One kill scores 100, which as the only game so far is also the highest and the average
		// score.
		Assert.Equal(100, MyDataController.GetMyLastScore());
		Assert.Equal(100, MyDataController.GetMyHighestScore());
		Assert.True(MyDataController.IsMyNewHighestScore());
		Assert.Equal(1, MyDataController.GetMyTotalKills());
		Assert.Equal(100, MyDataController.GetAverageScore());

		Assert.Contains("ad: interstitial (more games)", Play.Run("tap MoreGames"));
		s = Play.Run("tap BonusPoints");
		Assert.Contains("ad: rewarded video", s);
		Assert.Contains("text PopupMessage: You have earned 500 points by watching a video.", s);
		Assert.Equal(600, MyDataController.GetMyPoints());
		Play.Run("tap PopupButton");
		// With adsAvailable off, the BonusPoints tap gives the no-video message instead of another
		// 500 points.
		AdManager.adsAvailable = false;
		Assert.Contains("No Video available right now", Play.Run("tap BonusPoints"));
		Play.Run("tap PopupButton");
		s = Play.Run("tap Respawn");
		// The wait popup has no button to close it.
		Assert.Contains("text PopupMessage: Please Wait...", s);
		Assert.DoesNotContain("button PopupButton", s);
		Assert.Contains("sound: buttonTapClip", Play.Run("tap RemoveAds"));
		Assert.Contains("sound: buttonTapClip", Play.Run("call GameOverPopup.OnResetBossesPressed"));
		// Restart leaves the game-over screen behind and keeps the 600 points earned from the
		// video.
		s = Play.Run("tap Restart");
		Assert.DoesNotContain("Game Over", s);
		Assert.Contains("text Currency: 600/1000", s);
	}

	[Fact]
	public void GetPointsPanelPaysForVideosAndReportedPurchases()
	{
		Reset();
		MyDataController.IncrementPoints(1234);
		Play.Start();
		string s = Play.Run("show GetPointsPanel");
		// Totals are shown with a thousands separator: 1234 reads as "1,234", and the 500-point
		// video makes it "1,734".
		Assert.Contains("text TotalPoints: 1,234\n", s);
		Assert.Contains("text WatchVideoReward: 500 AP\n", s);
		Assert.Contains("text TotalPoints: 1,734\n", Play.Run("tap WatchVideo"));
		Play.Run("tap PopupButton");

		KTInApp store = KTInApp.SharedController();
		// Purchases are reported by product id straight to the store controller: the points pack
		// adds 30000, giving 31734.
		store.KTPurchaseSuccessful("com.quatalin.tamed.jurassic.adventurepoints30000");
		Assert.Equal(31734, MyDataController.GetMyPoints());
		store.KTPurchaseSuccessful("com.quatalin.tamed.jurassic.removeads");
		Assert.True(MyDataController.HasRemovedAds());
		// Once ads are removed, the watch-video button gives the no-video message.
		Assert.Contains("No Video available right now", Play.Run("tap WatchVideo"));
		Play.Run("tap PopupButton");

		// Restore purchases is exercised on the iPhone platform; it prints a store line and leaves
		// the points unchanged. Sharing works on both platforms, and the platform is set back to
		// Android before the test ends.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Play.Run("show PaidPanel");
		Assert.Contains("store: restore purchases", Play.Run("tap RestorePurchases"));
		Assert.Equal(31734, MyDataController.GetMyPoints());
		Assert.Contains("share: Come check out", Play.Run("tap Share"));
		Application.platform = RuntimePlatform.Android;
		Assert.Contains("share: Come check out", Play.Run("tap Share"));
		Assert.Contains("open url: https://www.facebook.com/quatalingames/", Play.Run("tap LikeUs"));
	}

	[Fact]
	public void MagicShopSellsUnlockedItems()
	{
		Reset();
		MyDataController.IncrementPoints(1500);
		MyDataController.UnlockMagicItem(MagicType.kFireball);
		Play.Start();
		string s = Play.Run("show ShopPanel");
		// Invincibility was never unlocked, so its price reads "Locked", its buy button is not
		// interactable and its price text takes the element's disabled colour.
		Assert.Contains("text InvincibilityPrice: Locked\n", s);
		Assert.Contains("button BuyInvincibility (not interactable)\n", s);
		Assert.Equal(Find<MagicElement>().disabledColor, FindObject("InvincibilityPrice").GetComponent<UnityEngine.UI.Text>().color);
		Assert.Contains("text FireballPrice: 1000 AP\n", s);
		s = Play.Run("tap BuyFireball");
		Assert.Contains("sound: magicPurchaseClip", s);
		Assert.Contains("text FireballCount: 3\n", s);
		// One purchase costs 1000 of the 1500 points and gives 3 fireballs. The 500 left cannot
		// pay for a second.
		Assert.Equal(500, MyDataController.GetMyPoints());
		Assert.Contains("text PopupMessage: Not Enough Points to purchase this item.", Play.Run("tap BuyFireball"));
		Assert.Equal(3, MyDataController.GetMyMagicItem(MagicType.kFireball));
	}

	[Fact]
	public void UpgradeShopPriceDoublesPerStepUntilTheCap()
	{
		Reset();
		MyDataController.IncrementPoints(350);
		Play.Start();
		Assert.Contains("text HealthUpgradePrice: 100 AP\n", Play.Run("show ShopPanel"));
		string s = Play.Run("tap UpgradeHealth");
		Assert.Contains("sound: upgradeClip", s);
		Assert.Contains("bar HealthLevel: 0.10\n", s);
		// Each step adds 0.10 to the level and doubles the price: 350 pays 100, then 200, leaving
		// 50, which cannot pay the 400 of the third step.
		Assert.Contains("text HealthUpgradePrice: 200 AP\n", s);
		Assert.Contains("text HealthUpgradePrice: 400 AP\n", Play.Run("tap UpgradeHealth"));
		Assert.Contains("text PopupMessage: Not Enough Points to purchase this item.", Play.Run("tap UpgradeHealth"));
		Assert.Equal(50, MyDataController.GetMyPoints());

		// Seven more steps bring the level to 0.90, and the panel is hidden and shown again so it
		// shows the new state.
		for (int i = 0; i < 7; i++)
			MyDataController.IncrementUpgradeValue(UpgradeType.kHealth);
		MyDataController.IncrementPoints(1000000);
		Play.Run("hide ShopPanel");
		Play.Run("show ShopPanel");
		s = Play.Run("tap UpgradeHealth");
		// The tenth step stops at 0.99, not 1.00, and the upgrade button then disappears.
		Assert.Equal(0.99f, MyDataController.GetUpgradeValue(UpgradeType.kHealth));
		Assert.DoesNotContain("button UpgradeHealth", s);
	}

	[Fact]
	public void CraftingUnlocksTheMagicItemOnceAllPartsAreFound()
	{
		Reset();
		MyDataController.UnlockCraftItem(CraftItemType.kBook);
		MyDataController.UnlockCraftItem(CraftItemType.kNymph);
		Play.Start();
		Play.Run("show CraftPanel");
		// The 0.3 second wait lets the panel show its state. With the potion missing the craft
		// button is not interactable; found parts are tinted white and missing ones are not.
		Assert.Contains("button CraftFireball (not interactable)", Play.Run("wait 0.3"));
		Assert.Equal(Color.white, FindObject("FireballBook").GetComponent<UnityEngine.UI.Image>().color);
		Assert.NotEqual(Color.white, FindObject("FireballPotion").GetComponent<UnityEngine.UI.Image>().color);

		MyDataController.UnlockCraftItem(CraftItemType.kPotion);
		Play.Run("hide CraftPanel");
		Play.Run("show CraftPanel");
		Assert.Contains("button CraftFireball\n", Play.Run("wait 0.3"));
		string s = Play.Run("tap CraftFireball");
		Assert.Contains("sound: craftButtonClip", s);
		Assert.Contains("button CraftFireball (not interactable)", s);
		// Crafting unlocks the fireball, so the shop then offers it at 1000 AP, and the craft
		// button turns non-interactable again.
		Assert.Contains("text FireballPrice: 1000 AP\n", Play.Run("show ShopPanel"));
	}

	[Fact]
	public void PopupRunsItsActionAndCloses()
	{
		Start();
		bool pressed = false;
		GameController.SharedController().AddPopup("Hello", "Ok", () => pressed = true);
		string s = Play.Screen();
		// The popup is expected to show the message and caption on consecutive lines.
		Assert.Contains("text PopupMessage: Hello\ntext PopupCaption: Ok\n", s);
		s = Play.Run("tap PopupButton");
		Assert.True(pressed);
		Assert.Contains("sound: buttonTapClip", s);
		Assert.DoesNotContain("PopupMessage", s);

		// An empty caption with a null action shows the message without a button.
		GameController.SharedController().AddPopup("Wait", "", null);
		s = Play.Screen();
		Assert.Contains("text PopupMessage: Wait", s);
		Assert.DoesNotContain("button PopupButton", s);
	}

	[Fact]
	public void FlashingMessageFadesLoopsTimesThenHides()
	{
		Start();
		Play.Run("call GameUI.ShowFlashingMessage Hi");
		Assert.Contains("text FlashingMessage: Hi (alpha 0.", Play.Run("wait 0.2"));
		// The message is fading by 0.2 seconds, still on screen at 1.85 and gone by 2.05.
		Assert.Contains("text FlashingMessage: Hi", Play.Run("wait 1.65"));
		Assert.DoesNotContain("FlashingMessage", Play.Run("wait 0.2"));
	}

	[Fact]
	public void HintArrowMovesWhileShownAndReturnsWhenHidden()
	{
		Start();
		Transform arrow = FindObject("MushroomArrow").transform;
		Play.Run("wait 1");
		// After one second shown, the arrow has moved more than 10 units left of its start.
		Assert.True(arrow.localPosition.x < -10);
		Play.Run("hide MushroomArrow");
		Assert.Equal(0, arrow.localPosition.x);
		Play.Run("show MushroomArrow");
		Play.Run("hide MushroomArrow");
		// Showing and hiding again at once leaves the arrow at 0 after a further second, so hiding
		// stops its movement.
		Play.Run("wait 1");
		Assert.Equal(0, arrow.localPosition.x);
	}

	[Fact]
	public void HealthBarColoursAndHidesAtZero()
	{
		// This test builds a HealthBar by hand, outside any scene.
		HealthBar bar = new GameObject("HealthBar").AddComponent<HealthBar>();
		bar.progressImage = bar.gameObject.AddComponent<UnityEngine.UI.Image>();
		bool zero = false;
		bar.OnHealthZero = () => zero = true;
		bar.Init(100);
		// From 100, 70 damage leaves 30, which turns the bar yellow; 20 more leaves 10, which
		// turns it red.
		Assert.Equal(30, bar.ReduceHealth(70));
		Assert.Equal(Color.yellow, bar.progressImage.color);
		bar.ReduceHealth(20);
		Assert.Equal(Color.red, bar.progressImage.color);
		// SetCurrentHealth fills in proportion: 50 of 100 gives 0.5.
		bar.SetCurrentHealth(50);
		Assert.Equal(0.5f, bar.progressImage.fillAmount);
		// 60 damage from 50 stops at 0 rather than going negative, calls OnHealthZero and hides
		// the bar.
		Assert.Equal(0, bar.ReduceHealth(60));
		Assert.True(zero);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void SavedProgressSurvivesARestart()
	{
		Reset();
		MyDataController.Initialize();
		Assert.Equal(QualityLevel.kHigh, MyDataController.GetCurrentQuality());
		MyDataController.SetMyName("Rex");
		MyDataController.UpdateScore(120, 3);
		MyDataController.IncrementPoints(500);
		MyDataController.DecrementPoints(200);
		MyDataController.IncrementMyMagicItem(MagicType.kFireball, 2);
		MyDataController.UnlockMagicItem(MagicType.kIceBall);
		MyDataController.IncrementUpgradeValue(UpgradeType.kAttack);
		MyDataController.PurchaseCharacter(2);
		MyDataController.SetMyCurrentCharacter(2);
		MyDataController.PurchaseTatoo(1, 3);
		MyDataController.SetMyCurrentTatoo(1, 3);
		MyDataController.PurchaseRemoveAds();
		MyDataController.UnlockWeapon();
		MyDataController.FoundMate();
		MyDataController.UnlockShelter(4);
		MyDataController.IncrementMushroomCount(2);
		MyDataController.UnlockTamedAnimal(1);
		MyDataController.UnlockTamedAnimalRiding(1);
		MyDataController.UnlockCraftItem(CraftItemType.kNymph);
		MyDataController.DefeatBoss(BossType.kRaptor, true);
		MyDataController.DefeatBoss(BossType.kBoar, false);
		MyDataController.ResetBoss(BossType.kBoar, false);
		MyDataController.ActivateResetBosses();
		MyDataController.SetCurrentQuality(QualityLevel.kMedium);

		// Restart comes between the writes and the reads, so each value below has to come back
		// from saved data, not from memory.
		Restart();
		MyDataController.Initialize();
		Assert.Equal("Rex", MyDataController.GetMyName());
		Assert.Equal(120, MyDataController.GetMyLastScore());
		Assert.Equal(120, MyDataController.GetMyHighestScore());
		Assert.True(MyDataController.IsMyNewHighestScore());
		Assert.Equal(3, MyDataController.GetMyTotalKills());
		Assert.Equal(120, MyDataController.GetAverageScore());
		// 500 added and 200 spent leave 300.
		Assert.Equal(300, MyDataController.GetMyPoints());
		Assert.Equal(2, MyDataController.GetMyMagicItem(MagicType.kFireball));
		Assert.True(MyDataController.IsMagicItemUnlocked(MagicType.kIceBall));
		// Holding two fireballs does not unlock the fireball item; only the ice ball was unlocked.
		Assert.False(MyDataController.IsMagicItemUnlocked(MagicType.kFireball));
		Assert.Equal(0.1f, MyDataController.GetUpgradeValue(UpgradeType.kAttack));
		Assert.True(MyDataController.IsCharacterPurchased(2));
		Assert.Equal(2, MyDataController.GetMyCurrentCharacter());
		Assert.True(MyDataController.IsTatooPurchased(1, 3));
		Assert.False(MyDataController.IsTatooPurchased(3, 1));
		// SetMyCurrentTatoo(1, 3) is read back through its second argument, and
		// IsTatooPurchased(3, 1) stays false, so the argument order matters.
		Assert.Equal(1, MyDataController.GetMyCurrentTatoo(3));
		Assert.True(MyDataController.HasRemovedAds());
		Assert.True(MyDataController.IsWeaponUnlocked());
		Assert.True(MyDataController.IsMateFound());
		Assert.True(MyDataController.IsShelterUnlocked(4));
		Assert.Equal(2, MyDataController.GetMushrooms());
		Assert.True(MyDataController.IsTamedAnimalUnlocked(1));
		Assert.True(MyDataController.IsTamedAnimalRidingUnlocked(1));
		Assert.True(MyDataController.IsCraftItemUnlocked(CraftItemType.kNymph));
		Assert.True(MyDataController.IsBossDefeated(BossType.kRaptor, true));
		Assert.False(MyDataController.IsBossDefeated(BossType.kRaptor, false));
		// The boar was defeated and then reset with the same flag, so it reads as not defeated.
		Assert.False(MyDataController.IsBossDefeated(BossType.kBoar, false));
		Assert.True(MyDataController.CanResetBosses());
		Assert.Equal(QualityLevel.kMedium, MyDataController.GetCurrentQuality());
		MyDataController.DeactivateResetBosses();
		Assert.False(MyDataController.CanResetBosses());
	}

	[Fact]
	public void SoundManagerPlaysMusicAndEffectsAtItsVolumes()
	{
		Start();
		Assert.Contains("sound: menuBackgroundClip", Play.Run("call SoundManager.PlayMenuBackgroundSound"));
		string first = Play.Run("call SoundManager.PlayGameBackgroundSound");
		string second = Play.Run("call SoundManager.PlayGameBackgroundSound");
		Assert.Contains("sound: gameplayDayClips", first);
		Assert.Contains("sound: gameplayDayClips", second);
		// Two plays of the day music must differ in their first printed line. Beyond the clip
		// name, the content of that line is not checked.
		Assert.NotEqual(first.Split('\n')[0], second.Split('\n')[0]);
		Find<SoundManager>().IsDay = false;
		Assert.Contains("sound: gameplayNightClips", Play.Run("call SoundManager.PlayGameBackgroundSound"));
		Assert.Contains("sound: portClip", Play.Run("call SoundManager.PlayPortSound"));

		// The stub's AudioSource prints only when it is not muted and its volume is above zero,
		// which these assertions that expect no sound rely on.
		Play.Run("call SoundManager.ChangeSfxVolume 0");
		Assert.DoesNotContain("sound:", Play.Run("call SoundManager.PlayButtonTapSound"));
		Assert.DoesNotContain("sound:", Play.Run("call SoundManager.PlayPortSound"));
		Play.Run("call SoundManager.MuteBackgroundSources true");
		Assert.DoesNotContain("sound:", Play.Run("call SoundManager.PlayMenuBackgroundSound"));
		Play.Run("call SoundManager.MuteBackgroundSources false");
		Assert.Contains("sound: menuBackgroundClip", Play.Run("call SoundManager.PlayMenuBackgroundSound"));
	}
}
