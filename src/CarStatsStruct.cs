/*
 * Holds one car's statistics: per-run records, totals, and keyed counts of rules reached and items
 * picked up. Achievement and AchievementManager read these, and Clear resets them.
 */
using System.Collections.Generic;

public class CarStatsStruct 
{
	public string carName;
	public int coinOneRun;
	public int distanceOneRun;
	public int totalDistance;
	public int totalCoins;
	public int laneSwitch_one_run;
	public int TurnCount;
	public int crashes_one_run;
	public List<string> zonesVisited = new List<string>(); 
	public List<string> completedAchivements = new List<string>();
	public Dictionary<string, int> ruleReachCount = new Dictionary<string, int>();
	public Dictionary<string, int> carItemPickedUP = new Dictionary<string, int> (); 

	/// <summary>
	/// Resets every counter and collection but keeps carName, so the record still identifies its
	/// car.
	/// </summary>
	public void Clear()
	{
		this.coinOneRun = 0;
		this.distanceOneRun = 0;
		this.totalDistance = 0;
		this.totalCoins = 0;
		this.laneSwitch_one_run = 0;
		this.crashes_one_run = 0;
		this.TurnCount = 0;
		zonesVisited.Clear ();
		completedAchivements.Clear ();
		this.ruleReachCount.Clear ();
		this.carItemPickedUP.Clear ();
	}
}
