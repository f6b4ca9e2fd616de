/*
 * Tests the saved rules behind missions and purchases: each way to achieve a goal, spending coins
 * and items, per-car stats, the daily word's change of day and letter pickups, and moving through
 * mission sets. Goal builds Achievement components directly, each tied to the Downtown rule and
 * the gas can item, so one helper serves every way.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Way = Achievement.WayToAchieve;

public class SavedRuleTests : SceneTest
{
	/// <summary>
	/// The gas can item is the continueGems object of the Continue menu.
	/// </summary>
	GameObject GasCan => engine.uiManager.menus.OfType<Continue>().First().continueGems;

	/// <summary>
	/// Builds a goal for one way and value. A null car means that any car counts.
	/// </summary>
	Achievement Goal(Way way, int value, PlayerCar car = null)
	{
		var goal = new GameObject("Goal").AddComponent<Achievement>();
		goal.AchievedBy = way;
		goal.value = value;
		goal.completedCar = car;
		goal.rule = engine.prefabManager.GetComponentsInChildren<PrefabRule>().First(r => r.name == "Downtown");
		goal.collectedItem = GasCan;
		return goal;
	}

	[Fact]
	public void EachWayToAchieveCountsItsFigureForAnyCarOrItsOwnCar()
	{
		PlayerCar sedan = Store.cars[0], muscle = Store.cars[1];
		engine.Data.PurchaseCar(muscle);
		CarStatsStruct stats = engine.Data.GetCarData("Muscle");
		// Each case meets its figure with 5 on Muscle's stats. The goal for Muscle and the goal
		// for any car then pass, while the Sedan goal does not.
		var cases = new (Way way, Action meet)[] {
			(Way.DISTANCE_ONE_RUN, () => stats.distanceOneRun = 5),
			(Way.TOTAL_DISTANCE, () => stats.totalDistance = 5),
			(Way.COINS_PER_RUN, () => stats.coinOneRun = 5),
			(Way.CHANGE_LANES, () => stats.laneSwitch_one_run = 5),
			(Way.GO_OFF_ROAD, () => stats.TurnCount = 5),
			(Way.CONTINUES_IN_A_GAME, () => stats.crashes_one_run = 5),
			(Way.MAKE_IT_TO_RULE_COUNT, () => stats.ruleReachCount["Downtown"] = 5),
			(Way.COLLECT_OBJECT, () => stats.carItemPickedUP["GasCan"] = 5),
		};
		foreach (var (way, meet) in cases) {
			Achievement anyCar = Goal(way, 5), ownCar = Goal(way, 5, muscle), otherCar = Goal(way, 5, sedan);
			Assert.False(ownCar.isCompleted(), way + " before");
			meet();
			Assert.True(ownCar.isCompleted(), way.ToString());
			Assert.False(otherCar.isCompleted(), way + " other car");
			Assert.True(anyCar.isCompleted(), way + " any car");
			// 5 m against a 10 m goal gives the 50% string.
			if (way == Way.TOTAL_DISTANCE) Assert.Equal("<color=lime>    50%</color>", Goal(way, 10).ColorString());
			// Clear resets the stats, so the next case starts unmet.
			stats.Clear();
		}

		// In game, total distance also counts the live run: moving 6 along x meets the goal of 5
		// while the saved figure is 0.
		Achievement total = Goal(Way.TOTAL_DISTANCE, 5, muscle);
		player.setCarModel(muscle);
		engine.InGame = true;
		player.transform.position += new Vector3(6, 0, 0);
		Assert.True(total.isCompleted());
	}

	[Fact]
	public void GameWideWaysToAchieve()
	{
		Achievement rate = Goal(Way.RATE_GAME, 1), own = Goal(Way.OWN_A_CAR, 2), letter = Goal(Way.COLLECT_LETTER_TODAY, 2), word = Goal(Way.COLLECT_DAILY_WORD, 1);
		Assert.DoesNotContain(new[] { rate, own, letter, word }, g => g.isCompleted());
		// Owning Sedan and cars[2] meets the goal of two cars, and index 2 meets two letters
		// today. The word goal needs index 5.
		engine.Data.RatedApp();
		engine.Data.PurchaseCar(Store.cars[2]);
		engine.Data.currentDailyWordIndex = 2;
		Assert.True(rate.isCompleted() && own.isCompleted() && letter.isCompleted());
		Assert.False(word.isCompleted());
		engine.Data.currentDailyWordIndex = 5;
		Assert.True(word.isCompleted());
	}

	[Fact]
	public void SpendingItemsAndCarData()
	{
		GameData data = engine.Data;
		data.coinCount = 100;
		// spendCoins refuses more than the bank and leaves it at 100. Spending exactly the bank is
		// allowed.
		Assert.False(data.spendCoins(101));
		Assert.True(data.spendCoins(60));
		Assert.Equal(40, data.coinCount);
		data.coinCount = 100;
		Assert.True(data.spendCoins(100));
		Assert.Equal(0, data.coinCount);

		GameObject gasCan = GasCan;
		data.itemCounts["GasCan"] = 3;
		Assert.True(data.ItemAmountExist(gasCan, 3));
		// UseItems refuses 4 of 3 and keeps all of them. Using 2 of 3 leaves 1.
		Assert.False(data.UseItems(gasCan, 4));
		Assert.True(data.UseItems(gasCan, 2));
		Assert.Equal(1, data.GetItemCount(gasCan));

		// There is no data for a car that is not owned. Buying Muscle twice still counts two cars,
		// Sedan and Muscle.
		Assert.Null(data.GetCarData("Muscle"));
		data.PurchaseCar(Store.cars[1]);
		data.PurchaseCar(Store.cars[1]);
		Assert.Equal(2, data.PurchaseCarCount());
		data.GetCarData("Sedan").carItemPickedUP["GasCan"] = 2;
		data.GetCarData("Muscle").carItemPickedUP["GasCan"] = 3;
		Assert.Equal(3, data.GetCarItemCount(Store.cars[1], gasCan));
		// A null car sums the items over all cars: 2 + 3 = 5.
		Assert.Equal(5, data.GetCarItemCount(null, gasCan));
		data.GetCarData("Muscle").totalDistance = 9;
		// ClearCarDatas sets the figures to zero but keeps the cars owned.
		data.ClearCarDatas();
		Assert.Equal(2, data.PurchaseCarCount());
		Assert.Equal(0, data.GetCarData("Muscle").totalDistance + data.GetCarItemCount(null, gasCan));
	}

	[Fact]
	public void ANewDayGivesANewWordAndLettersShowUntilItIsFound()
	{
		DailyTaskManager daily = engine.dailyTaskManager;
		engine.Data.currentDailyWordIndex = 3;
		long today = engine.Data.lastGeneratedDay;
		// On the same day index 3 is kept. A lastGeneratedDay from yesterday starts a new word at
		// 0 and moves the day forward.
		daily.DoUpdate();
		Assert.Equal(3, daily.GetCurrentWordIndex());
		engine.Data.lastGeneratedDay = DateTime.Now.AddDays(-1).ToFileTime();
		daily.DoUpdate();
		Assert.Equal(0, daily.GetCurrentWordIndex());
		Assert.True(engine.Data.lastGeneratedDay > today);

		Assert.True(daily.HasLetterToShow());
		// The letter object holds one Letter, the word's next character, and no further letter is
		// offered until it is picked up.
		GameObject letter = daily.GetNextDailyLetter();
		Assert.Equal(new[] { daily.GetCurrentWord().Substring(0, 1) }, letter.GetComponentsInChildren<Letter>().Select(l => l.letter));
		Assert.False(daily.HasLetterToShow());

		// A pickup of any other object is ignored. The letter's pickup moves the index once, and
		// picking up the same object again does not.
		daily.HandlePlayerItemPickup(new Game.GameEvent { Data = player.gameObject });
		Assert.Equal(0, daily.GetCurrentWordIndex());
		daily.HandlePlayerItemPickup(new Game.GameEvent { Data = letter });
		Assert.Equal(1, daily.GetCurrentWordIndex());
		daily.HandlePlayerItemPickup(new Game.GameEvent { Data = letter });
		Assert.Equal(1, daily.GetCurrentWordIndex());
		Assert.True(daily.HasLetterToShow());
	}

	[Fact]
	public void MissionSetsAdvanceOnlyWhenAllThreeGoalsAreMet()
	{
		AchievementManager missions = engine.achievementManager;
		CarStatsStruct stats = engine.Data.GetCarData("Sedan");
		// Two of three goals do not advance the set. The third moves it to 1 and clears the
		// one-run lane count.
		stats.distanceOneRun = 500;
		stats.coinOneRun = 50;
		missions.CheckMissionIndex();
		Assert.Equal(0, engine.Data.missionIdex);
		stats.laneSwitch_one_run = 20;
		missions.CheckMissionIndex();
		Assert.Equal(1, engine.Data.missionIdex);
		Assert.Equal(0, stats.laneSwitch_one_run);

		// At index 7, GetMissionHolder gives the last set, and CheckMissionIndex leaves the index
		// at 7.
		engine.Data.missionIdex = 7;
		Assert.Same(missions.missionList.Last(), missions.GetMissionHolder());
		missions.CheckMissionIndex();
		Assert.Equal(7, engine.Data.missionIdex);
	}
}
