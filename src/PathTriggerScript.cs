/*
 * Hands the player a turn path when the player's x comes within 5 units of the reference object
 * and the player is in the trigger lane. setPath then drives the player, a random message is
 * queued, and any arrow placed by ShowArrow is hidden with a sound. resetScript rearms the
 * trigger.
 */
using System;
using UnityEngine;

public class PathTriggerScript : ObsticleScript {

	private static string[] messages = {
		"Good job!", "Awesome!" ,"You got it!", "Way to go!", "Speed demon!", "Cheeze it!", "You're great!",  "Watch out!",
		"Right behind you!", "Look out!", "Sooo close!", "Just made it!", "Check turn signs!"
	};

	public SWS.PathManager Path;
	private bool pathSet = false;

	public int exitLane;
	public bool resetPosition;
	public int lookahead;
	public GameObject reference;
	public int triggerLane = -1;
	
	private GameObject arrowPointing;
	
	void Update()
	{
		if(Mathf.Abs(reference.transform.position.x -  GameEngine.engine.player.gameObject.transform.position.x) < 5) {
			if(inCorrectLane(GameEngine.engine.player.CurrentLane) && !pathSet) {
				GameEngine.engine.player.setPath(Path, this);
				GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, messages[UnityEngine.Random.Range(0, messages.Length)]);
				
				if(arrowPointing != null) {
					arrowPointing.SetActive(false);
					GameEngine.engine.audioManager.AchievementUnlocked.Play();
				}
			}
			
			// pathSet latches even when the lane check fails, so each pass gets one chance; a
			// wrong lane misses the turn until resetScript clears the flag.
			pathSet = true;
		}
	}

	public bool inCorrectLane(int playerLane) {
		// A triggerLane of -1 accepts every lane.
		if(triggerLane == -1) {
			return true;
		}
		return triggerLane == playerLane;
	}

	

	public bool PathSet {
		get { return pathSet; }
		set { pathSet = value;  }
	}

	public override void resetScript()
	{
		pathSet = false;
		arrowPointing = null;
	}

	public void ShowArrow(GameObject arrowPointing) {
		this.arrowPointing = arrowPointing;
		arrowPointing.SetActive(true);
		// Parenting to the path and zeroing the local position puts the arrow at the path's
		// origin.
		arrowPointing.transform.parent = Path.transform;
		arrowPointing.transform.localPosition = Vector3.zero;
	}
}
