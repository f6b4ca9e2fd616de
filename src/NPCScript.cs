/*
 * While the game runs, stops an NPC's spline movement and turns it to face the player inside
 * PathTriggerDistance, then restarts its path once the player leaves that range.
 */
using UnityEngine;

public class NPCScript : MonoBehaviour {
	public SWS.PathManager myPath;
	public float PathTriggerDistance;
	protected bool onPath;
	// Update is called once per frame
	void Update () {
		if(GameEngine.engine.isGameRunning()) {
			if(Vector3.Distance(GameEngine.engine.player.transform.position, transform.position) < PathTriggerDistance) {
				SWS.splineMove move = GetComponent<SWS.splineMove>();
				move.Stop();
				// Clearing onPath lets the else branch put the path back on the first frame out of
				// range.
				onPath = false;
				transform.LookAt(GameEngine.engine.player.transform);
			} else if(!onPath) { 
				TriggerPathMove();
			}
		}
	}

	public void TriggerPathMove() {
		SWS.splineMove move = GetComponent<SWS.splineMove>();
		move.SetPath(myPath);
		onPath = true;
	}
}
