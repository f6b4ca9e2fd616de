/*
 * Checks the road generator: the order of road rules, how terrain pieces are shifted back, laid
 * ahead and put away, the prefab pool's reuse and cap, obstacle groups in lanes, and rule tiles
 * raising the speed. TweenTests drives the UI tween classes directly with fixed time steps.
 * Private fields are read by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoadRuleTests : SceneTest
{
	/// <summary>
	/// Reads a non-public instance field by name. If no field has that name, GetField gives null
	/// and the call throws.
	/// </summary>
	static object Private(object target, string field) =>
		target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

	[Fact]
	public void RulesCycleBackToTheFirstAfterTheIntro()
	{
		PrefabManager road = engine.prefabManager;
		// The starting rule is Intro. In these six moves it does not come back: after Highway the
		// cycle restarts at Suburbs.
		var names = new List<string> { ((PrefabRule)Private(road, "currentRule")).name };
		for (int i = 0; i < 6; i++) {
			road.moveToNextRule();
			names.Add(((PrefabRule)Private(road, "currentRule")).name);
		}
		Assert.Equal(new[] { "Intro", "Suburbs", "Downtown", "Bridge", "Turn", "Highway", "Suburbs" }, names);
	}

	[Fact]
	public void TerrainShiftsBackLaysAheadAndReturnsWhatIsBehind()
	{
		StartRun();
		DriveUnhurt(200);
		PrefabManager road = engine.prefabManager;
		var before = road.Pool.Prefabs.ToDictionary(p => p, p => p.transform.position.x);
		// The player is pulled back 100 along x, and updateTerrain(100) must move every piece that
		// already existed back by the same 100, to 3 decimal places.
		player.transform.position -= new Vector3(100, 0, 0);
		road.updateTerrain(100);
		float x = player.transform.position.x;
		foreach (GameObject piece in road.Pool.Prefabs.Where(before.ContainsKey)) {
			Assert.Equal(before[piece] - 100, piece.transform.position.x, 3);
		}
		// New pieces are laid so that the road reaches 105 to 150 past the player.
		Assert.InRange(road.Pool.Prefabs.Max(p => p.transform.position.x), x + 105, x + 150);

		DriveUnhurt(90);
		x = player.transform.position.x;
		// After 90 more, no piece lies more than 75 behind the player. At least one earlier piece
		// has been turned off and taken out of the pool's list.
		Assert.All(road.Pool.Prefabs, p => Assert.True(p.transform.position.x >= x - 75));
		Assert.Contains(before.Keys, p => !p.activeSelf && !road.Pool.Prefabs.Contains(p));
	}

	[Fact]
	public void PoolReusesStoredCopiesAndKeepsFourAtMost()
	{
		var prefab = new GameObject("Piece");
		prefab.AddComponent<PeopleScript>();
		var pool = new PrefabPool();
		// Each of the five copies keeps the prefab's name and gets a RuleTileTrigger.
		var copies = Enumerable.Range(0, 5).Select(i => pool.Add(prefab, new Vector3(i, 0, 0), 0, 0, "")).ToList();
		Assert.All(copies, c => Assert.Equal("Piece", c.name));
		Assert.All(copies, c => Assert.NotNull(c.GetComponent<RuleTileTrigger>()));
		// Removing all five stores only four under the name. The fifth is destroyed, so it tests
		// false as a Unity object.
		copies.ForEach(pool.Remove);
		Assert.Equal(4, pool.oldFabs["Piece"].Count);
		Assert.False(copies[4]);
		Assert.Empty(pool.Prefabs);

		// phrase is set on a stored copy to check that Add resets it when the copy comes back.
		copies[0].GetComponent<PeopleScript>().phrase = true;
		// Add takes the first stored copy back instead of making a new one, then reactivates it
		// and moves it to x 50.
		GameObject reused = pool.Add(prefab, new Vector3(50, 0, 0), 0, 0, "");
		Assert.Same(copies[0], reused);
		Assert.True(reused.activeSelf);
		Assert.Equal(50, reused.transform.position.x);
		Assert.False(reused.GetComponent<PeopleScript>().phrase);
		// These two Adds take two more copies out of the store, and generatePool then fills the
		// store back up to the cap of four.
		pool.Add(prefab, Vector3.zero, 0, 0, "");
		pool.Add(prefab, Vector3.zero, 0, 0, "");
		pool.generatePool(prefab, new GameObject("Stored"));
		Assert.Equal(4, pool.oldFabs["Piece"].Count);
	}

	[Fact]
	public void GroupsStandInTheLanesAndGoBackToTheirContainers()
	{
		var generator = engine.prefabManager.GetComponent<PrefabObsticleGenerator>();
		float z = player.startingPosition.z;
		// The lanes lie at fixed z offsets from the starting position: -5.7, -3, 0 and +2.7.
		var lanes = new[] { z - 5.7f, z - 3, z, z + 2.7f };
		GameObject group = generator.GetObsticle(Difficulty.INSANE);
		var pieces = group.transform.Cast<Transform>().ToList();
		Assert.All(pieces, p => Assert.Contains(lanes, l => Mathf.Abs(l - p.position.z) < 0.01f));
		// An INSANE group must put every piece in a lane and hold at least two solid, non-trigger
		// pieces.
		Assert.True(pieces.Count(p => !p.GetComponentInChildren<Collider>().isTrigger) >= 2);

		// After ResetDistance(-30) the group stands at x 30. Cleanup(20) keeps it, and
		// Cleanup(40), past the group's x, puts it away.
		generator.ResetDistance(-30);
		Assert.Equal(30, group.transform.position.x);
		generator.Cleanup(20);
		Assert.True(group.activeSelf);
		generator.Cleanup(40);
		Assert.False(group.activeSelf);
		// The group goes back under the containers object with no children left. Each piece, now
		// inactive, returns to its own parentContainer.
		Assert.Contains(group.transform, generator.containters.transform.Cast<Transform>());
		Assert.Empty(group.transform.Cast<Transform>());
		Assert.All(pieces, p => Assert.False(p.gameObject.activeSelf));
		Assert.All(pieces, p => Assert.Equal(p.GetComponent<PrefabPiece>().parentContainer.transform, p.parent));
	}

	[Fact]
	public void ReachedRulesOnlyRaiseTheSpeed()
	{
		// Each rule is set on a fresh tile, which turns itself off within a frame. The speed only
		// rises: Downtown gives 13, Suburbs keeps 13, Highway gives 25 and Bridge keeps 25.
		var rules = engine.prefabManager.GetComponentsInChildren<PrefabRule>();
		var speeds = new List<float>();
		foreach (string name in new[] { "Downtown", "Suburbs", "Highway", "Bridge" }) {
			var tile = new GameObject("Tile").AddComponent<RuleTileTrigger>();
			tile.SetRule(rules.First(r => r.name == name));
			Run("frames 1");
			speeds.Add(player.difficultySpeed);
			Assert.False(tile.enabled);
		}
		Assert.Equal(new float[] { 13, 13, 25, 25 }, speeds);
	}
}

public class TweenTests
{
	[Fact]
	public void SequencePlaysEachTweenInTurnThenCallsBack()
	{
		var rect = new GameObject("Panel", typeof(RectTransform)).transform as RectTransform;
		// Two linear one-second moves run in sequence: the first goes from 0 to (10,0), the second
		// from (10,0) to (10,20).
		var first = new UTweenMove(rect, 0, 1);
		first.MoveTo(Vector2.zero, new Vector2(10, 0), MeEasingType.Linear);
		var second = new UTweenMove(rect, 0, 1);
		second.MoveTo(new Vector2(10, 0), new Vector2(10, 20), MeEasingType.Linear);
		var sequence = new UTweenSquence(first, second);
		bool called = false;
		sequence.SetCallBack(() => called = true);
		var engine = new UTweenEngine();
		engine.AddTweenAction(sequence);

		// Five steps of 0.1 are half the first tween, so x is 5.
		for (int i = 0; i < 5; i++) engine.DoUpdate(0.1f);
		Assert.Equal(5, rect.anchoredPosition.x, 3);
		Assert.Equal(0, rect.anchoredPosition.y, 3);
		// Eleven more steps reach 1.6 s: the first tween is done and the second is part way, so y
		// lies between 1 and 19.
		for (int i = 0; i < 11; i++) engine.DoUpdate(0.1f);
		Assert.True(first.isFinished);
		Assert.Equal(10, rect.anchoredPosition.x, 3);
		Assert.InRange(rect.anchoredPosition.y, 1, 19);
		Assert.False(called);
		// Twelve more steps finish the second tween and fire the callback, and the engine drops
		// the finished sequence.
		for (int i = 0; i < 12; i++) engine.DoUpdate(0.1f);
		Assert.True(called);
		Assert.Equal(new Vector2(10, 20), (Vector2)rect.anchoredPosition);
		Assert.Empty(engine.tweenActions);
	}

	[Fact]
	public void ADelayedTweenTakesItsWholeDurationAndRotateByEndsAtTheOffset()
	{
		var rect = new GameObject("Panel", typeof(RectTransform)).transform as RectTransform;
		// A move with a 0.5 delay and a 1 s duration: four steps of 0.25 give 1 s and end half way
		// at x 5.
		var move = new UTweenMove(rect, 0.5f, 1);
		move.MoveTo(Vector2.zero, new Vector2(10, 0), MeEasingType.Linear);
		for (int i = 0; i < 4; i++) move.DoUpdate(0.25f);
		Assert.Equal(5, rect.anchoredPosition.x, 3);

		// RotateBy adds 45 to the starting 30 degrees, so the rotation ends at 75.
		rect.localRotation = Quaternion.Euler(0, 0, 30);
		var rotate = new UTweenRotate(rect, 0, 1);
		rotate.RotateBy(45, MeEasingType.Linear);
		for (int i = 0; i < 5; i++) rotate.DoUpdate(0.25f);
		Assert.True(rotate.isFinished);
		Assert.Equal(75, rect.localRotation.eulerAngles.z, 2);
	}
}
