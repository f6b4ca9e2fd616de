/*
 * Tests the main menu and its screens: the car store with coin buying and car choice, in-app
 * purchases, the missions screen, goal popups during and after runs, the daily word letters, the
 * rewarded ad, platform achievements, and what the save keeps across a restart. Each test clicks
 * through the menus with a frame script. It reads the panels back with show, or the log through
 * Logged, and checks the save with GameData.Load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void CarStoreBrowsesBuysWithCoinsAndUsesACar()
	{
		engine.Data.coinCount = 600;
		// The store shows Sedan, which is already owned, so its button reads Use Car. Its image
		// must be the sprite of Store.cars[0].
		string shown = Run("click MainMenu.Cars\nframes 40\nclick StoreUI.goBackToLastItem\nframes 1\nshow");
		Assert.Contains("StoreUI/CarName: Sedan", shown);
		Assert.Contains("StoreUI/Stats/carSpeed: Slow", shown);
		Assert.Contains("StoreUI/buyButton: Use Car", shown);
		Assert.Contains("StoreUI/currentCoinCoint: 600", shown);
		Assert.Same(Store.cars[0].imageOfCar, Store.statsPane.itemImage.overrideSprite);

		// Three steps forward reach a car priced 2000. Buying it with 600 coins leaves both the
		// bank and the price on the button unchanged.
		Run("click StoreUI.moveToNextItem\nclick StoreUI.moveToNextItem\nclick StoreUI.moveToNextItem\nclick StoreUI.buyCurrentItem");
		Assert.Contains("StoreUI/buyButton: 2000", Run("show"));
		Assert.Equal(600, engine.Data.coinCount);

		// One step back is Muscle. Buying it takes 500 of the 600 coins, leaving the 100 that is
		// saved, shows its 2 X multiplier and plays the purchase sound.
		shown = Run("click StoreUI.goBackToLastItem\nclick StoreUI.buyCurrentItem\nframes 1\nshow");
		Assert.Contains("StoreUI/Stats/coinMultiplier: 2 X", shown);
		Assert.Contains("StoreUI/buyButton: Use Car", shown);
		Assert.True(engine.audioManager.CarBought.isPlaying);
		Assert.Equal(100, GameData.Load().coinCount);
		Assert.NotNull(GameData.Load().GetCarData("Muscle"));

		// A second buy on an owned car uses it: the player switches to Muscle, the save records it
		// as lastCarName, and the store closes to the main menu.
		shown = Run("click StoreUI.buyCurrentItem\nframes 2\nshow");
		Assert.Equal("Muscle", player.playerCar.name);
		Assert.Equal("Muscle", GameData.Load().lastCarName);
		Assert.Contains("MainMenu/Play", shown);

		// With AmazonBuild set, buying the next car shows no purchase panel and logs nothing that
		// mentions android.
		engine.AmazonBuild = true;
		string log = Logged("click MainMenu.Cars\nframes 2\nclick StoreUI.moveToNextItem\nclick StoreUI.buyCurrentItem");
		Assert.DoesNotContain("PurchaseUI", Run("show"));
		Assert.DoesNotContain("android", log);
		Assert.Contains("MainMenu/Play", Run("click StoreUI.closeStore\nframes 2\nshow"));
	}

	[Fact]
	public void InAppPurchasesShowTheStorePriceAndOnlyATestCompletesAPurchase()
	{
		Run("click MainMenu.InAppPurchases\nframes 2");
		// The price field is blanked so that the next frame has to write the price again.
		Store.purchaseUI.itemPrice.text = "";
		Assert.Contains("StoreUI/PurchaseUI/itemPrice: $0.99", Run("frames 1\nshow"));
		// A purchase made from the panel is declined, so no coins arrive.
		Assert.Contains("PaymentDeclined", Logged("click PurchaseUI.PurchaseSelected"));
		Assert.Equal(0, engine.Data.coinCount);

		// Only a purchase passed straight to ProcessPurchase completes. It credits the pile of
		// coins as 1000000.
		var pile = new Product(new ProductDefinition(PurchaseManager.ANDROID_PILE_OF_COINS, ProductType.Consumable), "$0.99");
		engine.purchaseManager.ProcessPurchase(new PurchaseEventArgs(pile));
		Assert.Equal(1000000, engine.Data.coinCount);
		Assert.Contains("Not supported on this platform", Logged("click PurchaseManager.RestorePurchases"));
	}

	[Fact]
	public void MissionScreenShowsTheSetItsCarAndGoals()
	{
		engine.Data.GetCarData("Sedan").distanceOneRun = 500;
		// 500 m in one run meets the first goal of set 1, so slot 1 shows the unlocked sprite and
		// slot 2 the locked one.
		string shown = Run("click MainMenu.ShowMissions\nframes 2\nshow");
		Assert.Contains("Missions/missionCount: Mission set 1", shown);
		Assert.Contains("Missions/carName: Any car", shown);
		Assert.Contains("Missions/Slot3/title: Switch lanes 20 times in one run", shown);
		var missions = Active<AchiementsUI>();
		Assert.Same(missions.unlocked, missions.slot1.GetComponent<Image>().overrideSprite);
		Assert.Same(missions.locked, missions.slot2.GetComponent<Image>().overrideSprite);
		Assert.Contains("MainMenu/Play", Run("click AchiementsUI.Quit\nframes 2\nshow"));

		// With set index 1 and Muscle owned, the goals name Muscle and show progress: 1500 of 3000
		// m reads 50%, and no gas cans reads 0%.
		engine.Data.missionIdex = 1;
		engine.Data.PurchaseCar(Store.cars[1]);
		engine.Data.GetCarData("Muscle").totalDistance = 1500;
		shown = Run("click MainMenu.ShowMissions\nframes 2\nshow");
		Assert.Contains("Missions/carName: Muscle", shown);
		Assert.Contains("Missions/Slot1/title: Drive 3000 m in total<color=lime>    50%</color>", shown);
		Assert.Contains("Missions/Slot2/title: Collect 3 gas cans<color=lime>     0%</color>", shown);
	}

	[Fact]
	public void RunsPopTheNextGoalThenEarnedGoalsAndAFullSetPays()
	{
		// The first frames of a new game pop the next unmet goal.
		Assert.Contains("AchievementPopup/displayName: Drive 500 m in one run", Run("frames 3\nclick MainMenu.PlayNewGame\nframes 20\nshow"));
		CarStatsStruct stats = engine.Data.GetCarData("Sedan");
		// The first two goals are met by hand and 20 lane switches are set, so the third goal is
		// met during the run.
		stats.distanceOneRun = 500;
		stats.coinOneRun = 50;
		player.laneSwitchCount = 20;
		Run("frames 150");
		CrashToGameOver();
		string shown = Until("Switch lanes");
		Assert.Contains("AchievementPopup/displayName: Switch lanes 20 times in one run\n", shown);
		Assert.True(engine.audioManager.AchievementUnlocked.isPlaying);

		int bank = engine.Data.coinCount;
		shown = Run("click GameOver.CloseGameOver\nframes 2\nshow");

		// Closing Game Over with the full set met pays 1000 coins and saves set index 1. It also
		// clears the one-run figures, seen here as distanceOneRun back at 0.
		Assert.Equal(bank + 1000, engine.Data.coinCount);
		Assert.Equal(1, GameData.Load().missionIdex);
		Assert.Equal(0, engine.Data.GetCarData("Sedan").distanceOneRun);
		Assert.Contains("ZonePopup/ZonePopup: Mission 1 Completed", shown);

		// The next run's first popup comes from set 1.
		Run("frames 2\nclick MainMenu.PlayNewGame");
		Assert.Contains("AchievementPopup/displayName: Select Muscle", Until("Select"));
	}

	[Fact]
	public void DailyLettersOnTheRoadSpellTheWordAndPay()
	{
		string word = engine.Data.currentDailyWord;
		// The day's word must be one of the lines of Resources/DailyWords.txt.
		Assert.Contains(word, System.IO.File.ReadAllLines("Resources/DailyWords.txt"));
		StartRun();
		// The first letter handed out is the word's first character. Placed 3 units ahead of the
		// player along x, it is picked up within 3 frames and moves the index to 1.
		GameObject letter = engine.dailyTaskManager.GetNextDailyLetter();
		Assert.Equal(word.Substring(0, 1), letter.GetComponentInChildren<Letter>().letter);
		letter.transform.position = player.transform.position + new Vector3(3, 0, 0);
		string shown = Run("frames 3\nshow");
		Assert.Equal(1, engine.Data.currentDailyWordIndex);
		// The popup fills its Letter5 slot with word[4], and only the collected first slot has the
		// Unlocked colour.
		Assert.Contains("DailyWordPopup/Letter5: " + word[4], shown);
		var popup = Active<DailyWordPopup>();
		Assert.Equal(popup.Unlocked, popup.GetComponentsInChildren<Text>()[0].color);
		Assert.Equal(popup.locked, popup.GetComponentsInChildren<Text>()[1].color);

		// Index 4 leaves only the last letter, so picking it up completes the word and pays 5000
		// coins. No letter is left to show.
		engine.Data.currentDailyWordIndex = 4;
		int bank = engine.Data.coinCount;
		engine.dailyTaskManager.GetNextDailyLetter().transform.position = player.transform.position + new Vector3(3, 0, 0);
		Run("frames 3");
		Assert.Equal(bank + 5000, engine.Data.coinCount);
		Assert.False(engine.dailyTaskManager.HasLetterToShow());

		// Game Over then shows the word's slots, and a time remaining given as three
		// colon-separated numbers.
		shown = CrashToGameOver();
		Assert.Contains("GameOver/DailyWords/wordSlots/Letter1: " + word[0], shown);
		Assert.Matches(@"GameOver/DailyWords/timeRemaining: \d+: \d+: \d+", shown);
	}

	[Fact]
	public void RewardedAdPaysFiveHundredCoins()
	{
		Run("frames 3");
		Assert.True(Active<MainMenu>().coinButton.gameObject.activeSelf);
		// A skipped ad pays nothing. Only a Finished result pays the 500 coins, which are saved.
		Advertisement.result = ShowResult.Skipped;
		Run("click MainMenu.ShowRewardAd\nframes 2");
		Advertisement.result = ShowResult.Finished;
		Assert.Equal(0, engine.Data.coinCount);
		string shown = Run("click MainMenu.ShowRewardAd\nframes 2\nshow");
		Assert.Equal(500, GameData.Load().coinCount);
		Assert.Contains("ZonePopup/ZonePopup: 500 Extra Coins!!", shown);
	}

	[Fact]
	public void AchievementsReportTheFiguresReachedThenShowTheScreen()
	{
		// Coin totals are summed over cars: 300 + 300 = 600 reaches the 500 mark but not 1000.
		// Muscle's 2000 m reaches the 2000 distance mark but not 5000.
		engine.Data.GetCarData("Sedan").totalCoins = 300;
		engine.Data.PurchaseCar(Store.cars[1]);
		engine.Data.GetCarData("Muscle").totalCoins = 300;
		engine.Data.GetCarData("Muscle").totalDistance = 2000;
		string log = Logged("frames 3\nclick MainMenu.ShowAchivements");
		Assert.Contains("ACHIEVEMENT_ID_COINS_500", log);
		Assert.DoesNotContain("ACHIEVEMENT_ID_COINS_1000", log);
		Assert.Contains("ACHIEVEMENT_ID_DISTANCE_2000", log);
		Assert.DoesNotContain("ACHIEVEMENT_ID_DISTANCE_5000", log);
		// The achievements screen is opened only after the progress reports.
		Assert.EndsWith("Social.ShowAchievementsUI", log.Trim());
	}

	[Fact]
	public void SavedStateSurvivesARestart()
	{
		engine.Data.coinCount = 700;
		engine.Data.missionIdex = 1;
		// 700 coins less the 500 paid for Muscle gives the 200 expected after the restart. The
		// second buy puts Muscle in use.
		Run("click MainMenu.Cars\nframes 2\nclick StoreUI.moveToNextItem\nclick StoreUI.buyCurrentItem\nclick StoreUI.buyCurrentItem\nframes 2");
		StartRun();
		GameObject gasCan = Place("GasCan", 2);
		Run("frames 30");
		CrashToGameOver();
		Run("click GameOver.Rate");
		string word = engine.Data.currentDailyWord;
		int distance = player.CurrentDistance;

		// Start is called again, and each check below compares against values taken before it.
		Start();
		Assert.Equal(200, engine.Data.coinCount);
		Assert.Equal("Muscle", player.playerCar.name);
		Assert.True(Store.cars[1].unlocked);
		Assert.Equal(distance, engine.Data.GetCarData("Muscle").totalDistance);
		Assert.Equal(1, engine.Data.GetItemCount(gasCan));
		Assert.Equal(word, engine.Data.currentDailyWord);
		Assert.True(engine.Data.rated);
		Assert.Equal(1, engine.Data.missionIdex);
	}
}
