/*
 * A car prefab's component: what it costs, what it gives (continues, coin multiplier) and how it drives.
 * Its speed rating adds to the difficulty speed; its handling rating adds to the player's turn and lane
 * switch dampers, so a better handling turns and changes lanes faster.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	public enum Rating
	{
		LOW,
		MEDIUM,
		HIGH
	}

	private static float[] speeds = { 20, 25, 30 };
	private static string[] speedNames = { "Slow", "Fast", "Very Fast" };
	private static float[] handlings = { 0, 1, 2 };
	private static string[] handlingNames = { "Loose", "Good", "Tight" };

	public int cost;
	public bool unlocked;
	public int continues;
	public int coinMultiplier;
	public GameObject carModel;
	public string dislplayName;
	public Sprite imageOfCar;
	public Rating speed;
	public Rating handling;

	public float getSpeed()
	{
		return speeds[(int)speed];
	}

	public string getSpeedName()
	{
		return speedNames[(int)speed];
	}

	public float getHandlingTurnDampter()
	{
		return handlings[(int)handling];
	}

	public float getHandlingLaneSwitch()
	{
		return handlings[(int)handling];
	}

	public string getHandlingName()
	{
		return handlingNames[(int)handling];
	}
}
