/*
 * The start: holds the game's managers and the saved data, runs them each frame and sends the queued events.
 * It starts and ends runs, and writes each run into the car's stats.
 */
using UnityEngine;
using Game;
using System.Collections.Generic;

public class GameEngine : GameEventManager
{
	/// <summary>
	/// Set in Awake; PrefabRule and ParticleHelper reach the player and the managers through it.
	/// </summary>
	public static GameEngine engine;

	public GameData Data;
	public PlayerScript player;
	public AudioManager audioManager;
	public ParticleHelper particleHelper;
	public DailyTaskManager dailyTaskManager;
	public AchievementManager achievementManager;
	public MainPanel uiManager;
	public PurchaseManager purchaseManager;
	public PrefabManager prefabManager;

	public bool AmazonBuild;
	public bool InGame;
	public bool paused;
	public bool videoShown;

	void Awake()
	{
		engine = this;
		// A missing save file gives a fresh GameData.
		Data = GameData.Load();
	}

	void Start()
	{
		RegisterForEvents(GameEvent.GameEventType.START_GAME_NEW, HandleStartGame);
		RegisterForEvents(GameEvent.GameEventType.START_GAME_RETRY, HandleStartGame);
		RegisterForEvents(GameEvent.GameEventType.START_GAME_CONTINUE, HandleContinue);
		RegisterForEvents(GameEvent.GameEventType.SHOW_GAME_OVER, HandleEndRun);
		// QUIT_IN_GAME has two handlers: one records the run's stats, the other clears the road
		// and resets the player.
		RegisterForEvents(GameEvent.GameEventType.QUIT_IN_GAME, HandleEndRun);
		RegisterForEvents(GameEvent.GameEventType.QUIT_IN_GAME, HandleEndGame);
		RegisterForEvents(GameEvent.GameEventType.END_GAME, HandleEndGame);
		RegisterForEvents(GameEvent.GameEventType.PLAYER_RULE_REACHED, HandleRuleReached);
		RegisterForEvents(GameEvent.GameEventType.PLAYER_ITEM_PICKUP, HandleItemPickup);

		// Managers are initialized after all handlers are registered. The main menu is queued
		// rather than shown, so it goes out with SendEvents at the end of a frame.
		audioManager.DoInitialize();
		dailyTaskManager.DoInitialize();
		achievementManager.DoInitialize();
		prefabManager.DoInitialize();
		uiManager.DoInitialize();

		audioManager.startMainMenuMusic();
		AddSimpleEventToQueue(GameEvent.GameEventType.SHOW_MAIN_MENU);
	}

	void Update()
	{
		if (InGame) {
			// Input is read only while a run is live, unpaused and the player may move. The player
			// and terrain still update during a pause, with the terrain driven by the distance
			// DoUpdate returns.
			if (isGameRunning() && player.canMove()) {
				player.checkInput();
			}
			prefabManager.updateTerrain(player.DoUpdate(Time.deltaTime));
		}
		dailyTaskManager.DoUpdate();
		achievementManager.DoUpdate(Time.deltaTime);
		uiManager.DoUpdate(Time.deltaTime);
		// Events queued earlier in this frame are sent last.
		SendEvents();
	}

	void LateUpdate()
	{
		Camera.main.GetComponent<SmoothFollowCamera>().DoLateUpdate();
	}

	public bool isGameRunning()
	{
		return InGame && !paused;
	}

	public void incrementCoinCount(int amount)
	{
		Data.coinCount += amount;
	}

	private void HandleStartGame(GameEvent gameEvent)
	{
		// The old road is cleared before the player resets. Terrain is then laid from distance 0
		// before the player runs to the car.
		prefabManager.endGame();
		player.reset();
		InGame = true;
		prefabManager.updateTerrain(0);
		audioManager.playAlarm();
		player.runToCar();
	}

	private void HandleContinue(GameEvent gameEvent)
	{
		player.revive();
	}

	private void HandleEndRun(GameEvent gameEvent)
	{
		// Keeps a run from being counted twice, since SHOW_GAME_OVER and QUIT_IN_GAME both lead
		// here.
		if (!InGame) {
			return;
		}
		InGame = false;
		CarStatsStruct stats = Data.GetCarData(player.playerCar.name);
		// Bests keep the larger value and totals add, with a negative distance counted as 0; a run
		// ending at -3 m adds nothing to totalDistance.
		stats.distanceOneRun = System.Math.Max(stats.distanceOneRun, player.CurrentDistance);
		stats.coinOneRun = System.Math.Max(stats.coinOneRun, player.coinNumber);
		stats.laneSwitch_one_run = System.Math.Max(stats.laneSwitch_one_run, player.laneSwitchCount);
		stats.crashes_one_run = System.Math.Max(stats.crashes_one_run, player.wreckNumber);
		stats.totalDistance += System.Math.Max(0, player.CurrentDistance);
		stats.totalCoins += player.coinNumber;
		stats.TurnCount += player.turnCount;
		Data.Save();
	}

	private void HandleEndGame(GameEvent gameEvent)
	{
		prefabManager.endGame();
		player.reset();
		audioManager.startMainMenuMusic();
	}

	private void HandleRuleReached(GameEvent gameEvent)
	{
		Increment(Data.GetCarData(player.playerCar.name).ruleReachCount, gameEvent.Data.name);
	}

	private void HandleItemPickup(GameEvent gameEvent)
	{
		Increment(Data.GetCarData(player.playerCar.name).carItemPickedUP, gameEvent.Data.name);
		Increment(Data.itemCounts, gameEvent.Data.name);
	}

	/// <summary>
	/// A missing key counts from 0, because TryGetValue leaves count at 0, so the first pickup
	/// stores 1.
	/// </summary>
	private static void Increment(Dictionary<string, int> counts, string key)
	{
		int count;
		counts.TryGetValue(key, out count);
		counts[key] = count + 1;
	}
}
