/*
 * Tracks the current mission: three achievements held by child MissionHolder components, selected
 * by Data.missionIdex. On a new game or a retry, HandleNewGame queues a hint for the first unmet
 * goal and collects the unmet ones. DoUpdate then polls that set about once per second and queues
 * ACHIEVEMENT_EARNED as each one completes. CheckMissionIndex advances to the next mission once
 * all three are met. SubmitGoogleAchievements reports coin and distance totals to the Unity Social
 * platform. DoInitialize must run first, because it fills missionList.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour {
	/// <summary>
	/// Reused as a message carrier. Its description is overwritten with a "Select" hint when the
	/// mission needs a different car.
	/// </summary>
	public Achievement defaultAchievement;

	/// <summary>
	/// Platform achievement IDs. SubmitGoogleAchievements pairs them by index with fixed goal
	/// amounts.
	/// </summary>
	private string 
		COINS_250 = "ACHIEVEMENT_ID_COINS_250", 
		COINS_500 = "ACHIEVEMENT_ID_COINS_500", 
		COINS_1000 = "ACHIEVEMENT_ID_COINS_1000", 
		COINS_2500 = "ACHIEVEMENT_ID_COINS_2500", 
		COINS_5000 = "ACHIEVEMENT_ID_COINS_5000";

	private string 
		DISTANCE_2000 = "ACHIEVEMENT_ID_DISTANCE_2000", 
		DISTANCE_5000 = "ACHIEVEMENT_ID_DISTANCE_5000", 
		DISTANCE_10000 = "ACHIEVEMENT_ID_DISTANCE_10000", 
		DISTANCE_25000 = "ACHIEVEMENT_ID_DISTANCE_25000", 
		DISTANCE_50000 = "ACHIEVEMENT_ID_DISTANCE_50000";

	/// <summary>
	/// Achievements of the current mission that are still being polled. HandleNewGame fills the
	/// list, and DoUpdate and CheckMissionIndex shrink or empty it.
	/// </summary>
	private List<Achievement> currentlyIncomplete = new List<Achievement>();
	/// <summary>
	/// Finished achievements are gathered here first, because removing from currentlyIncomplete
	/// while enumerating it would throw InvalidOperationException.
	/// </summary>
	private List<Achievement> removeList = new List<Achievement> ();
	/// <summary>
	/// Countdown until the next poll. It starts at 0, so the first DoUpdate checks right away.
	/// </summary>
	private float delay;

	public MissionHolder[] missionList { get; private set; }

	public void DoInitialize ()
	{
		missionList = GetComponentsInChildren<MissionHolder> ();

		GameEngine.engine.RegisterForEvents (Game.GameEvent.GameEventType.START_GAME_NEW, HandleNewGame);
		GameEngine.engine.RegisterForEvents (Game.GameEvent.GameEventType.START_GAME_RETRY, HandleNewGame);
	}

	public void DoUpdate (float deltaTime)
	{
		//checking is too expensive
		delay -= deltaTime;
		if (delay <= 0) 
		{
			removeList.Clear ();
			foreach (Achievement achievement in currentlyIncomplete) 
			{
				if (achievement.isCompleted ()) 
				{
					GameEngine.engine.AddEventToQueue (achievement.gameObject, Game.GameEvent.GameEventType.ACHIEVEMENT_EARNED);
					removeList.Add (achievement);
				}
			}
			foreach (Achievement achievement in removeList) 
			{
				currentlyIncomplete.Remove (achievement);
			}
			// Polls again one second later, whatever deltaTime is.
			delay = 1.0f;
		}
	}

	/// <summary>
	/// Always empties the polled list. It does nothing more when missionIdex is past the last
	/// mission.
	/// </summary>
	public void CheckMissionIndex()
	{
		currentlyIncomplete.Clear ();
		if (missionList.Length > GameEngine.engine.Data.missionIdex) 
		{
			MissionHolder mission = missionList [GameEngine.engine.Data.missionIdex];
			if (mission.achievement1.isCompleted () && mission.achievement2.isCompleted () && mission.achievement3.isCompleted ()) 
			{
				// The index is incremented before the message is built, so finishing mission index
				// 0 shows "Mission 1 Completed".
				GameEngine.engine.Data.missionIdex++;
				GameEngine.engine.Data.coinCount += 1000;
				GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "Mission " + GameEngine.engine.Data.missionIdex + " Completed");
				GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+1000 Extra Coins");
				GameEngine.engine.audioManager.CarBought.Play();
				// Per-car data is cleared before Save, so the cleared state is what gets stored.
				GameEngine.engine.Data.ClearCarDatas ();
				GameEngine.engine.Data.Save ();
			}
		}
	}

	/// <summary>
	/// Queues at most one hint. If the first achievement needs a car other than the one selected
	/// (compared by dislplayName), the hint asks the player to select it. Otherwise the hint is the
	/// first unmet achievement of the three. Every unmet achievement is then added for polling.
	/// </summary>
	private void HandleNewGame(Game.GameEvent gameEvent)
	{
		currentlyIncomplete.Clear ();
		MissionHolder mission = GetMissionHolder ();
		if (mission.achievement1.completedCar != null && mission.achievement1.completedCar.dislplayName != GameEngine.engine.player.playerCar.dislplayName) {
			defaultAchievement.discription = "Select " + mission.achievement1.completedCar.dislplayName;
			GameEngine.engine.AddEventToQueue (defaultAchievement.gameObject, Game.GameEvent.GameEventType.ACHIEVEMENT_NOT_EARNED_YET);
		} else if (!mission.achievement1.isCompleted ()) {
			GameEngine.engine.AddEventToQueue (mission.achievement1.gameObject, Game.GameEvent.GameEventType.ACHIEVEMENT_NOT_EARNED_YET);
		} else if (!mission.achievement2.isCompleted ()) {
			GameEngine.engine.AddEventToQueue (mission.achievement2.gameObject, Game.GameEvent.GameEventType.ACHIEVEMENT_NOT_EARNED_YET);
		} else if (!mission.achievement3.isCompleted ()) {
			GameEngine.engine.AddEventToQueue (mission.achievement3.gameObject, Game.GameEvent.GameEventType.ACHIEVEMENT_NOT_EARNED_YET);
		}

		if (!mission.achievement1.isCompleted ()) {
			currentlyIncomplete.Add (mission.achievement1);
		}
		if (!mission.achievement2.isCompleted ()) {
			currentlyIncomplete.Add (mission.achievement2);
		}
		if (!mission.achievement3.isCompleted ()) {
			currentlyIncomplete.Add (mission.achievement3);
		}
	}

	/// <summary>
	/// Once every mission is done, keeps returning the last mission.
	/// </summary>
	public MissionHolder GetMissionHolder ()
	{
		if (missionList.Length > GameEngine.engine.Data.missionIdex) {
			return missionList[GameEngine.engine.Data.missionIdex];
		}
		return missionList[missionList.Length - 1];
	}

	/// <summary>
	/// Sums totalCoins and totalDistance across all cars and reports 100% for each threshold
	/// reached. For example, 3000 coins reports the 250, 500, 1000 and 2500 coin IDs but not 5000.
	/// Both loops use coinIds.Length, because each list has five entries. Results are ignored, and
	/// the achievements UI opens afterwards.
	/// </summary>
	public void SubmitGoogleAchievements()
	{
		int coins = 0, distance = 0;
		foreach (CarStatsStruct car in GameEngine.engine.Data.GetCarDataList ()) 
		{
			coins += car.totalCoins;
			distance += car.totalDistance;
		}
		string[] coinIds = { COINS_250, COINS_500, COINS_1000, COINS_2500, COINS_5000 };
		int[] coinGoals = { 250, 500, 1000, 2500, 5000 };
		string[] distanceIds = { DISTANCE_2000, DISTANCE_5000, DISTANCE_10000, DISTANCE_25000, DISTANCE_50000 };
		int[] distanceGoals = { 2000, 5000, 10000, 25000, 50000 };
		for (int i = 0; i < coinIds.Length; i++) 
		{
			if (coins >= coinGoals [i]) Social.ReportProgress (coinIds [i], 100.0, success => {});
			if (distance >= distanceGoals [i]) Social.ReportProgress (distanceIds [i], 100.0, success => {});
		}
		Social.ShowAchievementsUI ();
	}
}
