/*
 * Fires a prefab rule once, when the player comes within 25 units. It queues a PLAYER_RULE_REACHED
 * event for the rule and raises the player's difficultySpeed for non-EASY rules. SetRule arms it;
 * after firing it clears the rule and disables itself, so Update stops running until SetRule is
 * called again.
 */
using UnityEngine;
using Game;

public class RuleTileTrigger : MonoBehaviour {
	private PrefabRule rule;

	// Update is called once per frame
	void Update () {
		if (rule != null && GameEngine.engine.player.canMove() && Vector3.Distance(transform.position, GameEngine.engine.player.gameObject.transform.position) < 25) {
			GameEngine.engine.AddEventToQueue(rule.gameObject, GameEvent.GameEventType.PLAYER_RULE_REACHED);
			// Speed only rises: it is set when below the rule's speed and never lowered.
			if(rule.difficulty != Difficulty.EASY && GameEngine.engine.player.difficultySpeed < DifficultyMethods.GetSpeed(rule.difficulty))
			{
				GameEngine.engine.player.difficultySpeed = DifficultyMethods.GetSpeed(rule.difficulty);
			}
			rule = null;
			this.enabled = false;
		}
	}

	public void SetRule(PrefabRule newRule)
	{
		this.rule = newRule;
		this.enabled = true;
	}
}
