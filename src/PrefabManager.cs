/*
 * Builds level pieces ahead of the player from the PrefabRule components found under this object's
 * children, one rule at a time. Pieces are placed through the current rule until that rule asks to
 * move on, then the next rule takes over, and after the last rule the cycle restarts at index 1.
 * Each terrain update places pieces up to 150 units ahead of the player, shifts all pooled pieces
 * back by the recentering distance, then removes pieces more than 75 units behind. DoInitialize or
 * generatePreview must run first so that rules and currentRule are set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class PrefabManager : MonoBehaviour {
	public GameObject arrowPointing;
	public PrefabPool Pool = new PrefabPool ();
	public GameObject runtimeGeneration;
	private List<PrefabRule> rules = new List<PrefabRule>();
	private int prefabBlockIndex = 0;
	private PrefabRule currentRule = null;

	public void DoInitialize() {
		resetRuntimePrefabs ();
		parseRules ();
		// Throws if no PrefabRule was found, so at least one rule must exist under a child.
		currentRule = rules [0];
		arrowPointing.SetActive (false);

		foreach (PrefabRule rule in rules) {
			rule.generatePrefabs (Pool, runtimeGeneration);
		}

		GetComponent<PrefabObsticleGenerator> ().GeneratePieces ();
	}

	public void updateTerrain(float restDistance) {
		GenerateTerrain(150.0f, 75, restDistance);
	}
	
	public void GenerateTerrain(float leadAmount, float cleanup, float distance) {
		PlacePrefabs (GameEngine.engine.player.transform.position.x + leadAmount);
		updateLastRuleLocation (distance);
		Cleanup (GameEngine.engine.player.transform.position.x - cleanup);
	}

	public void generatePreview() {
		parseRules ();
		prefabBlockIndex = 0;
		currentRule = rules [0];
		resetRuntimePrefabs ();
		PlacePrefabs (140);
	}

	private struct PrefabQueue {
		public Vector3 location;
		public float angle;
	}
	
	public void PlacePrefabs(float endx) {
		var queue = new List<PrefabQueue> ();

		// A zero location marks a rule with nothing placed yet; it is seeded 210 behind the
		// target, so endx 150 gives -60.
		if (currentRule.LastPrefabLocation == Vector3.zero) {
			currentRule.LastPrefabLocation.x = endx - 210;
		}

		currentRule.CurrentLocation.x = endx;

		// Each pass places one group. A pass may also switch currentRule, so the next check uses
		// the new rule.
		while (currentRule.AddPrefab(currentRule.RepeatDistance)) {
			var nextSpawnLocation = currentRule.NextPrefabXLocation(currentRule.RepeatDistance);

			queue.Clear ();
			queue.Add(new PrefabQueue {
				location = new Vector3(currentRule.NextPrefabXLocation(currentRule.RepeatDistance), 0.0f, 0.0f),
				angle = 0.0f
			});

			// Extra pieces follow the first at GroupSpacing steps, so a GroupSize of 3 with
			// spacing 4 from 100 gives 100, 104 and 108.
			if (currentRule.GroupSize > 1) {
				var distance = 0.0f;
				for(int i = 1; i < currentRule.GroupSize; ++i) {
					distance += currentRule.GroupSpacing;

					queue.Add(new PrefabQueue {
						location = new Vector3(nextSpawnLocation + distance, 0.0f, 0.0f),
						angle = 0.0f
					});
				}
			}

			for(int i = 0; i < queue.Count(); ++i) {
				var pq = queue[i];
				currentRule.InstantiatePrefab(pq.location, runtimeGeneration, Pool, pq.angle, GetComponent<PrefabObsticleGenerator>());
				// After the loop, LastPrefabLocation holds the group's last piece.
				currentRule.LastPrefabLocation = pq.location;
			}

			if (currentRule.moveToNextRule ()) {
				moveToNextRule();
			}
		}
	}
	
	public void updateLastRuleLocation(float distance) {
		Vector3 distanceField = new Vector3 (distance, 0, 0);

		
		if (distance > 0) {
			for(int i=0; i < Pool.Prefabs.Count (); i++){
				Pool.Prefabs[i].gameObject.transform.position -=  distanceField;	
			}

			// This is currentRule, because moveToNextRule keeps prefabBlockIndex pointing at it.
			PrefabRule lastRule = rules [prefabBlockIndex];
			lastRule.LastPrefabLocation -=  distanceField;
		}

		// Runs even when distance is zero or negative, unlike the shift above.
		GetComponent<PrefabObsticleGenerator> ().ResetDistance (distance);
	}
	
	public void Cleanup(float beginX) {
		List<GameObject> toCleanup = new List<GameObject> ();

		//issue: if prefabpool is not defined then there is no terrain to cleanup so exit out
		if (Pool == null) {return;}


		for (int i = 0; i < Pool.Prefabs.Count(); i++) {
			var op = Pool.Prefabs[i];
			if (op.transform.position.x < beginX) {
				toCleanup.Add(op);
			}
		}

		// Removal runs in a second pass so the index loop above is not disturbed if Remove changes
		// Pool.Prefabs.
		for (int i = 0; i<toCleanup.Count(); i++) {
			Pool.Remove(toCleanup[i]);
		}

		GetComponent<PrefabObsticleGenerator> ().Cleanup (beginX);
	}

	public void resetRuntimePrefabs() {
		List<GameObject> toCleanup = new List<GameObject>();
		
		// Children are collected first and destroyed afterwards, so the transform is not changed
		// while it is being iterated.
		foreach (Transform child in runtimeGeneration.transform) {
			toCleanup.Add (child.gameObject);
		}
		
		toCleanup.ForEach (delegate(GameObject child) {
			DestroyImmediate(child);
		});

		Pool.Prefabs.Clear ();
		Pool.oldFabs.Clear ();

		foreach (var rule in rules) {
			rule.reset();
		}
		
		// currentRule is not touched here, so callers must set it to match index 0.
		prefabBlockIndex = 0;

	}

	public void endGame() {
		arrowPointing.SetActive (false);
		List<GameObject> toCleanup = new List<GameObject> ();

		if (Pool == null) {return;}

		for (int i = 0; i < Pool.Prefabs.Count(); i++) {
			toCleanup.Add (Pool.Prefabs[i]);
		}
		
		for (int i = 0; i<toCleanup.Count(); i++) {
			Pool.Remove(toCleanup[i]);
		}

		foreach (var rule in rules) {
			rule.reset();
		}

		GetComponent<PrefabObsticleGenerator> ().EndGames ();
		
		prefabBlockIndex = 0;
		currentRule = rules [prefabBlockIndex];
		currentRule.reset ();
	}

	public void parseRules() {

		rules = new List<PrefabRule> ();
		
		// Only rules under this object's children are gathered, in hierarchy order, and that order
		// is the placement cycle.
		foreach (Transform child in transform) {
			foreach(PrefabRule rule in child.gameObject.GetComponentsInChildren<PrefabRule>()) {
				rule.reset();
				rules.Add(rule);
			}
		}
	}

	public void moveToNextRule() {
		if (prefabBlockIndex < rules.Count - 1) {
			prefabBlockIndex += 1;
			currentRule = rules[prefabBlockIndex];
			currentRule.reset ();
			currentRule.LastPrefabLocation = rules[prefabBlockIndex-1].LastPrefabLocation;
			// Carrying both positions over lets the new rule continue from where the previous one
			// stopped.
			currentRule.CurrentLocation = rules[prefabBlockIndex-1].CurrentLocation;
		} else {//replay loop.
			//1. store last used terrain index.
			var last = prefabBlockIndex;
			//2. assign to first index after the "environment intro block".
			prefabBlockIndex = 1;
			currentRule = rules[prefabBlockIndex];
			currentRule.reset ();
			//3. update currentRule and last terrain index
			currentRule.LastPrefabLocation = rules[last].LastPrefabLocation;
			// With four rules the cycle runs 0, 1, 2, 3, 1, 2, 3, and so on.
			currentRule.CurrentLocation = rules[last].CurrentLocation;
		}
	}
}
