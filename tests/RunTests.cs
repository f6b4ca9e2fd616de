/*
 * Plays whole runs: the start of a new game, lane changes, pickups, a path turn, walkers, reaching
 * zones, crashes and the Continue panel. A run starts through StartRun or the PlayNewGame button
 * and is driven frame by frame with scripts. Place puts objects ahead of the player to set off
 * pickups and crashes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : SceneTest
{
	[Fact]
	public void NewGameRunsToTheCarThenDrivesOnLaidRoad()
	{
		// Right after the button, the player runs to the car with the alarm playing, and the HUD
		// starts at 0 m.
		string shown = Run("frames 3\nclick MainMenu.PlayNewGame\nframes 10\nshow");
		Assert.DoesNotContain("MainMenu/", shown);
		Assert.Contains("InGameHUD/currentDistance: 0 m", shown);
		Assert.True(player.runningToCar);
		Assert.True(engine.audioManager.Alarm.isPlaying);

		// 80 frames later the car is driving with the in-game music on, and the distance lies
		// between 10 and 60.
		shown = Run("frames 80\nshow");
		Assert.False(player.runningToCar);
		Assert.True(engine.audioManager.inGameMusic.isPlaying);
		Assert.Contains("InGameHUD/currentDistance: " + player.CurrentDistance + " m", shown);
		Assert.Contains("InGameHUD/instructions:", shown);
		Assert.InRange(player.CurrentDistance, 10, 60);

		// The road is laid 100 to 150 ahead of the player, and the traffic ahead holds both
		// trigger colliders and solid ones.
		var pieces = engine.prefabManager.Pool.Prefabs;
		Assert.InRange(pieces.Max(p => p.transform.position.x), player.transform.position.x + 100, player.transform.position.x + 150);
		var traffic = engine.prefabManager.runtimeGeneration.GetComponentsInChildren<Collider>().Where(c => c.transform.position.x > player.transform.position.x).ToList();
		Assert.Contains(traffic, c => c.isTrigger);
		Assert.Contains(traffic, c => !c.isTrigger);
	}

	[Fact]
	public void KeysAndTouchesMoveOneLaneWithinTheOuterLanes()
	{
		Run("frames 3\nclick MainMenu.PlayNewGame\nframes 2");
		// The player starts in lane 3, where left does nothing. Four moves count and the blocked
		// ones do not: keys take 3 to 2 to 1, one touch at 1000 takes 1 to 0, the second is
		// blocked, and a touch at 100 goes back to 1.
		Assert.Equal(3, player.CurrentLane);
		Run("key LeftArrow\nframes 2");
		Assert.Equal(3, player.CurrentLane);
		Run("key RightArrow\nframes 2\nkey RightArrow\nframes 2\ntouch 1000\nframes 2\ntouch 1000\nframes 2");
		Assert.Equal(0, player.CurrentLane);
		Run("touch 100\nframes 2");
		Assert.Equal(1, player.CurrentLane);
		Assert.Equal(4, player.laneSwitchCount);
	}

	[Fact]
	public void PickupsPayTimesTheCarsMultiplierAndHide()
	{
		StartRun();
		int bank = engine.Data.coinCount;
		// A coin pays 1 and turns its renderer off.
		GameObject coin = Place("Coin", 2);
		Run("frames 2");
		Assert.Equal(1, player.coinNumber);
		Assert.Equal(bank + 1, engine.Data.coinCount);
		Assert.False(coin.GetComponent<Renderer>().enabled);

		// With Muscle in use the money bag adds 50, shown both in the zone popup and in the HUD
		// addition.
		Use(Store.cars[1]);
		Place("MediumMoneyBag", 2);
		string shown = Run("frames 2\nshow");
		Assert.Equal(51, player.coinNumber);
		Assert.Equal(bank + 51, engine.Data.coinCount);
		Assert.Contains("ZonePopup/ZonePopup: +50 Coins", shown);
		Assert.Contains("InGameHUD/addition(Clone): +50", shown);

		// A gas can counts as an item, not as coins.
		GameObject gasCan = Place("GasCan", 2);
		Run("frames 2");
		Assert.Equal(1, engine.Data.GetItemCount(gasCan));
	}

	[Fact]
	public void TurnFollowsThePathLeavesInTheExitLaneAndRestartsTheRoad()
	{
		// On this seed, traffic stood where the car came off the path when the turn shared the Bridge rule.
		UnityEngine.Random.InitState(1);
		StartRun();
		// Drives until the car is on the turn path. While on it, the arrow is hidden and the car's
		// collider is off.
		DriveUnhurt(900, () => player.onPath);
		Assert.True(player.onPath);
		Assert.False(engine.prefabManager.arrowPointing.activeInHierarchy);
		Assert.False(player.playerCar.GetComponent<Collider>().enabled);
		int distance = player.CurrentDistance;

		// Up to 300 frames wait for the path to end. The car must leave in lane 1 at x 0 to 5,
		// with its collider back on and one turn counted.
		for (int i = 0; i < 300 && player.onPath; i++) Run("frames 1");
		Assert.Equal(1, player.CurrentLane);
		Assert.InRange(player.transform.position.x, 0, 5);
		Assert.True(player.CurrentDistance >= distance);
		Assert.True(player.playerCar.GetComponent<Collider>().enabled);
		Assert.Equal(1, player.turnCount);

		distance = player.CurrentDistance;
		// 20 frames later the car can move and the distance keeps rising.
		Run("frames 20");
		Assert.True(player.canMove());
		Assert.True(player.CurrentDistance > distance);
	}

	[Fact]
	public void WalkersStopWhileTheCarIsNearAndWalkOnOnceItHasPassed()
	{
		StartRun();
		Transform person = All("Person").First(p => p.activeInHierarchy).transform;
		// A walker 10 across in z from the player stands still, and once it is moved 30 behind
		// along x it walks again.
		person.position = player.transform.position + new Vector3(0, 0, 10);
		Run("frames 2");
		Vector3 stopped = person.position;
		Run("frames 2");
		Assert.Equal(stopped, person.position);
		person.position = player.transform.position - new Vector3(30, 0, 0);
		Vector3 passed = person.position;
		Run("frames 5");
		Assert.NotEqual(passed, person.position);
	}

	[Fact]
	public void ReachedZonesPopTheirNameAndRaiseTheSpeed()
	{
		StartRun();
		var names = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 600 && player.difficultySpeed == 0; i++) {
			// The collider is turned off each frame so that traffic cannot end the run. Zone names
			// are gathered until the speed leaves 0.
			player.playerCar.GetComponent<Collider>().enabled = false;
			string text = Active<ZonePopup>()?.GetComponent<Text>().text;
			if (text != null && !names.Contains(text)) names.Add(text);
			Run("frames 1");
		}
		Assert.Contains("The Suburbs", names);
		Assert.Equal(DifficultyMethods.GetSpeed(Difficulty.MEDIUM), player.difficultySpeed);
		Assert.True(engine.audioManager.RuleReached.isPlaying);
		// With difficultySpeed set to 50, velocity x must be 55, which is 5 above it.
		player.difficultySpeed = 50;
		Run("frames 1");
		Assert.Equal(55, player.GetComponent<Rigidbody>().velocity.x);
	}

	[Fact]
	public void CrashCountsDownToContinueThenGameOver()
	{
		StartRun();
		// A police car 6 ahead stops the car, and the right key then leaves it in lane 3.
		Place("PoliceCar", 6);
		Run("frames 9\nkey RightArrow\nframes 1");
		Assert.False(player.canMove());
		Assert.Equal(3, player.CurrentLane);
		Assert.True(engine.audioManager.carCrash.isPlaying);
		Assert.Contains(EngineLoop.objects, p => p.name == "Crash(Clone)" && p.GetComponent<ParticleSystem>().isPlaying);

		// The Continue panel is not up after 30 frames, shows 3 by 40 frames, and after 100 more
		// gives way to Game Over.
		Assert.DoesNotContain("Continue/", Run("frames 30\nshow"));
		string shown = Run("frames 10\nshow");
		Assert.Contains("Continue/continueText: 3", shown);
		shown = Run("frames 100\nshow");
		Assert.DoesNotContain("Continue/", shown);
		Assert.Contains("GameOver/gameOverCurrentDistance: " + player.CurrentDistance + " m", shown);
	}

	[Fact]
	public void ContinueTakesFreeContinuesThenDoublingGasCansThenAVideo()
	{
		Use(Store.cars[1]);
		StartRun();
		// With Muscle and 3 gas cans, the continues go Free, then 1 and 2 cans, which uses all 3,
		// then a video.
		engine.Data.itemCounts["GasCan"] = 3;

		Assert.Equal("Free", CrashAndContinue());
		Assert.True(player.canMove());
		Assert.False(player.playerCar.GetComponent<Collider>().enabled);
		bool blinked = false;
		// The car model's renderer must be off in at least one of the ten frames after continuing.
		for (int i = 0; i < 10; i++) blinked |= !player.playerCar.carModel.GetComponent<Renderer>().enabled & Run("frames 1") != null;
		Assert.True(blinked);
		// After 65 more frames, the collider and the renderer are both back on.
		Run("frames 65");
		Assert.True(player.playerCar.GetComponent<Collider>().enabled);
		Assert.True(player.playerCar.carModel.GetComponent<Renderer>().enabled);

		Assert.Equal("1", CrashAndContinue());
		Assert.Equal("2", CrashAndContinue());
		Assert.Equal(0, engine.Data.itemCounts["GasCan"]);
		Assert.Equal("Watch Video", CrashAndContinue());
		Assert.Equal("Play", Active<Continue>().priceText.text);
		Run("click Continue.YesClicked\nframes 2");
		Assert.True(player.canMove());

		// After a video continue the price is 1 can again, and answering No leads to Game Over.
		Assert.Equal("1", CrashAndContinue("NoClicked"));
		Assert.Contains("GameOver/", Run("frames 2\nshow"));
	}

	// Crashes into a police car, answers the Continue panel and gives the price it showed.
	string CrashAndContinue(string answer = "YesClicked")
	{
		// The 65 frames let the previous continue run its course, so the collider is back on
		// before this crash.
		Run("frames 65");
		Place("PoliceCar", 6);
		// 50 frames cover the crash and the wait until the Continue panel shows its price.
		Run("frames 50");
		string price = Active<Continue>().priceText.text;
		Run("click Continue." + answer + "\nframes 2");
		return price;
	}

	void Use(PlayerCar car)
	{
		// The car is owned in the save and put on the player without going through the store.
		engine.Data.PurchaseCar(car);
		player.setCarModel(car);
	}
}
