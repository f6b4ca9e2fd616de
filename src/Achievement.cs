/*
 * Checks whether one configured goal has been met, using the per-car statistics saved in
 * GameEngine.engine.Data and, for a few goals, the daily word progress or the run in progress.
 * isCompleted picks a check from AchievedBy, and each check compares a stored count against value.
 * When completedCar is null, the check looks across every car: any car can satisfy a per-run goal,
 * and total distance is summed over all cars. When completedCar is set, only that car's record
 * counts. GetItemCountString and ColorString turn progress into percentage text, but only for item
 * collection and total distance.
 */
using UnityEngine;
using System.Xml.XPath;
using System.Linq;

public class Achievement : MonoBehaviour
{
	public string discription;
	public int value;
	public WayToAchieve AchievedBy;
	public PlayerCar completedCar;
	public GameObject ObsticleHit;
	public GameObject collectedItem;
	public PrefabRule rule;


	/// <summary>
	/// Each WayToAchieve member maps to exactly one check. The default branch returns false for any
	/// numeric value outside the listed members.
	/// </summary>
	public bool isCompleted ()
	{
		switch (AchievedBy)
		{
		case WayToAchieve.TOTAL_DISTANCE:
			return TotalDistance();
		case WayToAchieve.DISTANCE_ONE_RUN:
			return DisntanceOneRun();
		case WayToAchieve.COINS_PER_RUN:
			return CoinOneRun ();
		case WayToAchieve.MAKE_IT_TO_RULE_COUNT:
			return MakeItToRule ();
		case WayToAchieve.COLLECT_OBJECT:
			return CollectedObject ();
		case WayToAchieve.CHANGE_LANES:
			return SwitchLanesOneRun ();
		case WayToAchieve.COLLECT_DAILY_WORD:
			return CollectTodaysWord ();
		case WayToAchieve.RATE_GAME:
			return Rated ();
		case WayToAchieve.COLLECT_LETTER_TODAY:
			return CollectALetterToday ();
		case WayToAchieve.GO_OFF_ROAD:
			return OffRoadCount ();
		case WayToAchieve.OWN_A_CAR:
			return OwnACar ();
		case WayToAchieve.CONTINUES_IN_A_GAME:
			return Continues ();
		default:
			return false;
		}
	}

	/// <summary>
	/// Example with no completedCar: saved totals of 300 and 450, plus 250 from a run in progress,
	/// give 1000, which meets a value of 1000. With a car set, a missing record returns false.
	/// </summary>
	private bool TotalDistance()
	{
		if (completedCar == null) 
		{
			return GameEngine.engine.Data.GetCarDataList ().Sum (car => car.totalDistance) + (GameEngine.engine.InGame ? GameEngine.engine.player.CurrentDistance : 0) >= value;
		}
		if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}
			// Live distance is added only while a run is active and the player is driving the
			// target car, matched by name. Otherwise only the saved total counts, so distance from
			// another car's run is not added.
			if (GameEngine.engine.player.playerCar.name == completedCar.name && GameEngine.engine.InGame) 
			{
				return (carData.totalDistance + GameEngine.engine.player.CurrentDistance) >= value;
			} 
			else 
			{
				return carData.totalDistance >= value;
			}
		}
		return false; 
	}

	/// <summary>
	/// Shared pattern, also used by OffRoadCount, Continues, SwitchLanesOneRun and CoinOneRun.
	/// Without a car, it returns true as soon as any car's field reaches value and false if none
	/// does. With a car, only that car's record counts, and a missing record gives false.
	/// </summary>
	public bool DisntanceOneRun()
	{
		if (completedCar == null) 
		{
			foreach (CarStatsStruct car in GameEngine.engine.Data.GetCarDataList ()) 
			{
				if (car.distanceOneRun >= value) 
				{
					return true;
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData(completedCar.name);
			if (carData == null) 
			{
				return false;
			}

			return carData.distanceOneRun >= value;
		}
		return false; 
	}

	public bool Rated ()
	{
		return GameEngine.engine.Data.rated;
	}

	public bool OwnACar ()
	{
		return GameEngine.engine.Data.PurchaseCarCount () >= value;
	}

	/// <summary>
	/// Off-road progress is read from the TurnCount field.
	/// </summary>
	public bool OffRoadCount ()
	{
		if(completedCar == null)
		{
			foreach(CarStatsStruct car in GameEngine.engine.Data.GetCarDataList())
			{
				if(car.TurnCount >= value)
				{
					return true;
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}

			return carData.TurnCount >= value;
		}
		return false;
	}

	/// <summary>
	/// The continues goal is measured by crashes_one_run.
	/// </summary>
	public bool Continues()
	{
		if(completedCar == null)
		{
			foreach(CarStatsStruct car in GameEngine.engine.Data.GetCarDataList())
			{
				if(car.crashes_one_run >= value)
				{
					return true;
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}

			return carData.crashes_one_run >= value;
		}
		return false;
	}

	/// <summary>
	/// Compares the number of daily letters collected so far with value. For example, a value of 3
	/// becomes true once the third letter is picked up.
	/// </summary>
	public bool CollectALetterToday()
	{
		return GameEngine.engine.dailyTaskManager.GetCurrentWordIndex() >= value;
	}

	/// <summary>
	/// The word is complete once the index reaches its length. A five-letter word needs an index of
	/// 5. The target is the word length, not value.
	/// </summary>
	public bool CollectTodaysWord ()
	{
		return GameEngine.engine.dailyTaskManager.GetCurrentWordIndex() >= GameEngine.engine.dailyTaskManager.GetCurrentWord().Length;
	}

	public bool SwitchLanesOneRun ()
	{
		if(completedCar == null)
		{
			foreach(CarStatsStruct car in GameEngine.engine.Data.GetCarDataList())
			{
				if(car.laneSwitch_one_run >= value)
				{
					return true;
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}

			return carData.laneSwitch_one_run >= value;
		}
		return false;
	}

	public bool CoinOneRun ()
	{
		if(completedCar == null)
		{
			foreach(CarStatsStruct car in GameEngine.engine.Data.GetCarDataList())
			{
				if(car.coinOneRun >= value)
				{
					return true;
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}

			return carData.coinOneRun >= value;
		}
		return false;
	}

	/// <summary>
	/// Counts are keyed by the name of the rule's GameObject. A car with no entry for that name
	/// never satisfies the goal, and neither does a specific car without one.
	/// </summary>
	public bool MakeItToRule ()
	{
		if(completedCar == null)
		{
			foreach(CarStatsStruct car in GameEngine.engine.Data.GetCarDataList())
			{
				if (car.ruleReachCount.ContainsKey (rule.gameObject.name))
				{
					if (car.ruleReachCount [rule.gameObject.name] >= value) 
					{
						return true;
					}
				}
			}
		}
		else if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
		{
			CarStatsStruct carData = GameEngine.engine.Data.GetCarData (completedCar.name);
			if (carData == null) 
			{
				return false;
			}
			if (carData.ruleReachCount.ContainsKey (rule.gameObject.name) == true) 
			{
				return carData.ruleReachCount [rule.gameObject.name] >= value; 
			} 
		}
		return false;
	}

	/// <summary>
	/// Passes completedCar through as it is, possibly null, so Data decides how a null car is
	/// counted.
	/// </summary>
	public bool CollectedObject ()
	{
		return GameEngine.engine.Data.GetCarItemCount (completedCar, collectedItem) >= value;
	}

	/// <summary>
	/// Unity stores enum fields by their numeric value. Inserting or reordering members would
	/// change which goal each existing achievement is set to.
	/// </summary>
	public enum WayToAchieve
	{
		DISTANCE_ONE_RUN,
		TOTAL_DISTANCE,
		COINS_PER_RUN,
		MAKE_IT_TO_RULE_COUNT,
		COLLECT_OBJECT,
		CHANGE_LANES,
		COLLECT_DAILY_WORD,
		RATE_GAME,
		GO_OFF_ROAD,
		COLLECT_LETTER_TODAY,
		OWN_A_CAR,
		CONTINUES_IN_A_GAME
	}

	/// <summary>
	/// Returns percentage text only for COLLECT_OBJECT and TOTAL_DISTANCE, and an empty string for
	/// every other goal. Unlike TotalDistance, this text ignores distance from a run in progress.
	/// </summary>
	public string GetItemCountString()
	{
		if (AchievedBy == WayToAchieve.COLLECT_OBJECT) 
		{
			if (GameEngine.engine.Data.GetCarItemCount (completedCar, collectedItem) >= value) 
			{
				return "    100%";

			} 
			else 
			{
				// Float division, then a cast to int that truncates. For example, 37 of 50 items
				// gives 0.74 × 100, shown as 74%.
				return "     " + (int)(((float)GameEngine.engine.Data.GetCarItemCount (completedCar, collectedItem) / value) * 100.0f) + "%";
			}
		} 
		else if (AchievedBy == WayToAchieve.TOTAL_DISTANCE) 
		{
			if (completedCar == null) 
			{
				int distance = GameEngine.engine.Data.GetCarDataList ().Sum (car => car.totalDistance);
				return distance >= value ? "    100%" : "    " + (int)(((float)distance / value) * 100.0f) + "%";
			}
			if (GameEngine.engine.Data.GetCarData (completedCar.name) != null) 
			{
				if (GameEngine.engine.Data.GetCarData (completedCar.name).totalDistance >= value) 
				{
					return "    100%";
				} 
				else 
				{
					return "    " + (int)(((float)GameEngine.engine.Data.GetCarData (completedCar.name).totalDistance / value) * 100.0f) + "%";
				}
			} 
			else 
			{
				// A car with no saved record shows 0%.
				return "    0%";
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Wraps the percentage in a Unity rich-text colour tag, so the label must have rich text
	/// enabled.
	/// </summary>
	public string ColorString ()
	{
		return ("<color=lime>" + GetItemCountString () + "</color>");
	}
}
