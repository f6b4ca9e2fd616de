/*
 * One stretch of road: which pieces it lays, in order, how many before PrefabManager hands on to the next
 * rule, how far apart, and whether traffic stands on it. PrefabManager writes the x of LastPrefabLocation
 * (the last piece laid) and CurrentLocation (how far ahead to lay).
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabRule : MonoBehaviour
{
	public List<GameObject> prefabs = new List<GameObject>();
	public int numberOfPieces = 1;
	public bool hasTraffic;

	public Vector3 LastPrefabLocation;
	public Vector3 CurrentLocation;
	public float RepeatDistance = 30;
	public int GroupSize = 1;
	public float GroupSpacing;
	public Difficulty difficulty;
	public bool importantRule;
	public List<string> ruleNames = new List<string>();

	private int count;

	public void reset()
	{
		LastPrefabLocation = Vector3.zero;
		CurrentLocation = Vector3.zero;
		count = 0;
	}

	public bool AddPrefab(float distance)
	{
		return NextPrefabXLocation(distance) < CurrentLocation.x;
	}

	public float NextPrefabXLocation(float distance)
	{
		return LastPrefabLocation.x + distance;
	}

	public bool moveToNextRule()
	{
		return count >= numberOfPieces;
	}

	public void generatePrefabs(PrefabPool pool, GameObject parent)
	{
		foreach (GameObject prefab in prefabs) {
			pool.generatePool(prefab, parent);
		}
	}

	public void InstantiatePrefab(Vector3 location, GameObject parent, PrefabPool pool, float angle, PrefabObsticleGenerator generator)
	{
		GameObject prefab = prefabs[count % prefabs.Count];
		GameObject piece = pool.Add(prefab, location, angle, angle, prefab.name);
		piece.transform.parent = parent.transform;
		// Only the rule's first piece tells the player that the rule is reached.
		piece.GetComponent<RuleTileTrigger>().SetRule(count == 0 ? this : null);

		if (hasTraffic) {
			GameObject group = generator.GetObsticle(difficulty);
			group.transform.parent = parent.transform;
			group.transform.position = location;
		}

		PathTriggerScript turn = piece.GetComponentInChildren<PathTriggerScript>();
		if (turn != null) {
			turn.ShowArrow(GameEngine.engine.prefabManager.arrowPointing);
		}
		count++;
	}
}
