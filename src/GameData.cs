/*
 * The saved state: the bank, the mission set, the daily word, the last car, the rated mark, each owned car's
 * stats and a count of each item picked up, by object name. Loaded from and saved to a file in
 * Application.persistentDataPath; no file gives a new game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public class GameData
{
	private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public int coinCount;
	public int missionIdex;
	public string currentDailyWord = string.Empty;
	public int currentDailyWordIndex;
	public long lastDailyWordComplete = -1;
	public long lastGeneratedDay = -1;
	public string lastCarName = string.Empty;
	public bool rated;
	public Dictionary<string, CarStatsStruct> carDatas = new Dictionary<string, CarStatsStruct>();
	public Dictionary<string, int> itemCounts = new Dictionary<string, int>();

	private static string FilePath()
	{
		return Path.Combine(Application.persistentDataPath, "GameData.json");
	}

	public static GameData Load()
	{
		if (!File.Exists(FilePath())) {
			return new GameData();
		}
		return JsonSerializer.Deserialize<GameData>(File.ReadAllText(FilePath()), options);
	}

	public void Save()
	{
		File.WriteAllText(FilePath(), JsonSerializer.Serialize(this, options));
	}

	public CarStatsStruct GetCarData(string carName)
	{
		CarStatsStruct data;
		return carDatas.TryGetValue(carName, out data) ? data : null;
	}

	public List<CarStatsStruct> GetCarDataList()
	{
		return carDatas.Values.ToList();
	}

	public void PurchaseCar(PlayerCar car)
	{
		if (!carDatas.ContainsKey(car.name)) {
			carDatas.Add(car.name, new CarStatsStruct { carName = car.name });
			Save();
		}
	}

	public int PurchaseCarCount()
	{
		return carDatas.Count;
	}

	public bool spendCoins(int cost)
	{
		if (coinCount < cost) {
			return false;
		}
		coinCount -= cost;
		Save();
		return true;
	}

	// For one car, or for all cars when car is null.
	public int GetCarItemCount(PlayerCar car, GameObject item)
	{
		int count = 0;
		foreach (CarStatsStruct data in GetCarDataList()) {
			if (car == null || data.carName == car.name) {
				count += data.carItemPickedUP.TryGetValue(item.name, out int n) ? n : 0;
			}
		}
		return count;
	}

	public int GetItemCount(GameObject item)
	{
		int count;
		return itemCounts.TryGetValue(item.name, out count) ? count : 0;
	}

	public bool ItemAmountExist(GameObject item, int amount)
	{
		return GetItemCount(item) >= amount;
	}

	public bool UseItems(GameObject item, int amount)
	{
		if (!ItemAmountExist(item, amount)) {
			return false;
		}
		itemCounts[item.name] -= amount;
		Save();
		return true;
	}

	public void ClearCarDatas()
	{
		foreach (CarStatsStruct data in carDatas.Values) {
			data.Clear();
		}
	}

	public void RatedApp()
	{
		rated = true;
		Save();
	}
}
