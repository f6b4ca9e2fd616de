/*
 * Builds groups of pooled pieces across four lanes ahead of the player, returns them once passed,
 * and keeps the pools filled. GeneratePieces must run first. It fills containters with ten empty
 * grouping objects and every other PrefabContainer with ten inactive copies of each prefab.
 * GetObsticle then takes a grouping object, parents randomly chosen pieces and pickups under it,
 * and records it in activeFabs. Cleanup and EndGames walk activeFabs, send each piece back to its
 * own pool through PrefabPiece, and return the grouping object to containters, while ResetDistance
 * shifts the groups still active along X.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class PrefabObsticleGenerator : MonoBehaviour
{
	public PrefabContainer containters;

	public PrefabContainer coinsContainer;

	public PrefabContainer singleLeftSideWalkFab;

	public PrefabContainer singleRightSideWalkFab;

	public PrefabContainer middleLaneFabs;

	public PrefabContainer twoLaneFabs;

	public PrefabContainer specialDrops;

	/// <summary>
	/// Grouping objects handed out by GetObsticle and not yet returned; Cleanup, EndGames and
	/// ResetDistance act only on these.
	/// </summary>
	private List<GameObject> activeFabs = new List<GameObject>();


	public GameObject GetObsticle(Difficulty difficulty)
	{
		GameObject container = GetContainer();
		container.SetActive(true);
		float laneX = -1;
		List<float> laneValues = new List<float>();
		// Lanes are indexed 0 to 3 and feed GetLaneZPosition and GetSingleLaneObject; a two-lane
		// piece advances i an extra step, so the next lane is skipped.
		for (int i = 0; i < 4; i++) {

			// On EASY each lane is filled only with a 60% chance; every other difficulty tries
			// every lane.
			if (difficulty == Difficulty.EASY && Random.value < 0.6f || difficulty != Difficulty.EASY) {
				// A two-lane piece needs a following lane, so it is never tried in lane 3;
				// otherwise it has a 15% chance.
				if (i + 1 < 4 && Random.value < 0.15f) {
					GameObject obj = GetTwoLaneObject();	
					obj.SetActive(true);
					obj.transform.parent = container.transform;
					// laneX carries over between lanes so each X is chosen relative to the
					// previous one; it starts at -1, which RandomBuffer treats as having no
					// previous value.
					laneX = RandomBuffer(difficulty, laneX);
					laneValues.Add(laneX);
					obj.transform.position = new Vector3 (laneX, 0, GetLaneZPosition (i+1));
					i++;
					// With an 80% chance a pickup sits 10 units past the piece, in the same lane
					// it was placed in.
					if(Random.value > 0.2)
					{
						GameObject pickup = GetPositiveObject();
						pickup.SetActive(true);
						pickup.transform.parent = container.transform;
						pickup.transform.position = new Vector3(laneX + 10f, 0, GetLaneZPosition(i));
					}
				} else {
					GameObject obj = GetSingleLaneObject (i);
					obj.SetActive (true);
					obj.transform.parent = container.transform;
					laneX = RandomBuffer(difficulty, laneX);
					obj.transform.position = new Vector3 (laneX, 0, GetLaneZPosition (i));
					laneValues.Add(laneX);
					// Pieces holding a CarScript are moved 10 units back on X after laneX was
					// recorded, so laneValues keeps the unshifted value.
					if(obj.GetComponentInChildren<CarScript>() != null)
					{
						obj.transform.position -= new Vector3(10,0,0);
					}
					// With a 40% chance a pickup sits 7 units past the single-lane piece.
					if(Random.value > 0.6)
					{
						GameObject pickup = GetPositiveObject();
						pickup.SetActive(true);
						pickup.transform.parent = container.transform;
						pickup.transform.position = new Vector3(laneX + 7f, 0, GetLaneZPosition(i));
					}
				}
			}
		}
		activeFabs.Add (container);
		return container;
	}

	public void Cleanup(float beginX)
	{
		List<GameObject> oldList = new List<GameObject>();
		// Matches are collected first and removed in a second loop, because changing activeFabs
		// inside the foreach would throw.
		foreach (GameObject obj in activeFabs) {
			if (obj.transform.position.x < beginX) {
				// Children go back to their own pools before the grouping object is moved, so no
				// piece stays parented to it.
				foreach(PrefabPiece piece in obj.GetComponentsInChildren<PrefabPiece>())
				{
					piece.ResetParent();
				}
				oldList.Add (obj);
			}
		}
		foreach (GameObject obj in oldList) {
			activeFabs.Remove (obj);
			obj.transform.parent = containters.transform;
			obj.transform.position = Vector3.zero;
			obj.SetActive(false);
		}
	}

	public void EndGames()
	{
		// Same return as Cleanup, but for every active group regardless of position.
		List<GameObject> oldList = new List<GameObject>();
		foreach (GameObject obj in activeFabs) {
			foreach(PrefabPiece piece in obj.GetComponentsInChildren<PrefabPiece>())
			{
				piece.ResetParent();
			}
			oldList.Add (obj);
		}
		foreach (GameObject obj in oldList) {
			activeFabs.Remove (obj);
			obj.transform.position = Vector3.zero;
			obj.SetActive(false);
			obj.transform.parent = containters.transform;
		}
	}

	public void ResetDistance(float distance)
	{
		foreach (GameObject obj in activeFabs) {
			obj.transform.position -= new Vector3 (distance, 0, 0);
		}
	}

	/// <summary>
	/// Lane 0 is 5.7 below the player's starting Z, lane 1 is 3 below, lane 2 is equal and lane 3
	/// is 2.7 above; any other index gets lane 2's value.
	/// </summary>
	public float GetLaneZPosition(int lane)
	{
		float playerZ = GameEngine.engine.player.startingPosition.z;

		switch (lane) {
		case 0:
			return playerZ - 5.7f;
		case 1:
			return playerZ - 3.0f;
		case 2:
			return playerZ;
		case 3:
			return playerZ + 2.7f;
		default:
			return playerZ;
		}
	}

	private GameObject GetContainer()
	{
		// Returns the first child of containters, or null when it has no children.
		foreach (Transform trans in containters.transform) {
			return trans.gameObject;
		}
		return null;
	}

	private GameObject GetSingleLaneObject(int lane)
	{
		// Lane 0 draws from the right sidewalk set, lane 3 and any other index from the left
		// sidewalk set, and lanes 1 and 2 from the middle set.
		switch (lane) {
		case 0:
			return GetActivePrefab (singleRightSideWalkFab);
		case 1:
			return GetActivePrefab (middleLaneFabs);
		case 2:
			return GetActivePrefab (middleLaneFabs);
		case 3:
			return GetActivePrefab (singleLeftSideWalkFab);
		default:
			return GetActivePrefab (singleLeftSideWalkFab);
		}
	}

	public GameObject GetTwoLaneObject()
	{
		return GetActivePrefab (twoLaneFabs);
	}

	private GameObject GetActivePrefab(PrefabContainer container)
	{
		// Every child is a candidate; an empty container gives Random.Range(0, 0), which is 0, and
		// indexing the empty list throws.
		List < GameObject > prefabList = new List<GameObject> ();
		foreach (Transform trans in container.transform) {
			prefabList.Add(trans.gameObject);
		}

		return prefabList[Random.Range (0, prefabList.Count)];
	}

	private float RandomBuffer(Difficulty difficulty, float lastValue)
	{
		// For a padding p, a previous X above p gives a value in [0, X - p), -1 gives [0, 2p), and
		// anything else gives [X + p, 2p]. With p = 3 the first call falls in [0, 6); if it
		// returns 4 the next falls in [0, 1), and if it returns 2 the next falls in [5, 6].
		if (lastValue + DifficultyMethods.GetLaneDistancePadding(difficulty) > DifficultyMethods.GetLaneDistancePadding(difficulty) * 2) {
			return Random.Range(0.0f, lastValue - DifficultyMethods.GetLaneDistancePadding(difficulty));
		} else if (lastValue == -1) {
			return Random.Range(0, DifficultyMethods.GetLaneDistancePadding(difficulty) * 2);
		} else {
		
			return Random.Range(lastValue + DifficultyMethods.GetLaneDistancePadding(difficulty), DifficultyMethods.GetLaneDistancePadding(difficulty) * 2);
		}
	}

	public void GeneratePieces()
	{
		// Ten empty grouping objects, all inactive under containters, are the only groups
		// GetObsticle can draw from.
		for (int i = 0; i < 10; i++) {
			GameObject obj = new GameObject ();
			obj.transform.parent = containters.transform;
			obj.SetActive(false);
		}

		GenerateContainerFabs (singleLeftSideWalkFab);
		GenerateContainerFabs (singleRightSideWalkFab);
		GenerateContainerFabs (middleLaneFabs);
		GenerateContainerFabs (twoLaneFabs);
		GenerateContainerFabs (coinsContainer);
		GenerateContainerFabs (specialDrops);

	}

	private void GenerateContainerFabs(PrefabContainer container)
	{
		foreach (GameObject obj in container.prefabs) {
			// Ten inactive copies per prefab, each keeping the prefab's name and given a
			// PrefabPiece that points at its container so ResetParent can send it back.
			for (int i = 0; i < 10; i++) {
				GameObject newPrefab = (GameObject)Instantiate (obj, new Vector3 (0, 0, 0), Quaternion.identity);
				newPrefab.name = obj.name;
				newPrefab.AddComponent<PrefabPiece> ();
				newPrefab.GetComponent<PrefabPiece> ().parentContainer = container.gameObject;
				newPrefab.transform.parent = container.transform;
				newPrefab.SetActive (false);
			}
		}
	}

	private GameObject GetPositiveObject()
	{
		// 10% special drop; otherwise a daily letter with a 2% chance when one is waiting (1.8%
		// overall); otherwise a coin.
		if (Random.value < 0.1) {
			return GetActivePrefab (specialDrops);
		} else if (Random.value < 0.02 && GameEngine.engine.dailyTaskManager.HasLetterToShow()) {
			return GameEngine.engine.dailyTaskManager.GetNextDailyLetter();
		}
		return GetActivePrefab (coinsContainer);
	}
}
