/*
 * Makes a bystander react once when the player comes within PathTriggerDistance: with a 50% chance
 * it spawns a particle from itself. resetScript puts it back at its starting local position and
 * rearms the reaction.
 */
using UnityEngine;

public class PeopleScript : ObsticleScript {
	public float PathTriggerDistance;
	public bool onPath;
	public bool phrase;
	private Vector3 startingLocal;

	void Awake() {
		startingLocal = transform.localPosition;
	}
	// Update is called once per frame
	void Update () {
		if(Vector3.Distance(GameEngine.engine.player.transform.position, transform.position) < PathTriggerDistance) {
			// Only the object with this exact name turns to face the player, every frame it is in
			// range.
			if(name == "Clive Cop v1.3") {
				gameObject.transform.LookAt(GameEngine.engine.player.transform.position);
			}

			// Integer Random.Range excludes its upper bound, so this yields 0 or 1.
			if(!phrase && Random.Range(0,2) == 0) {
				GameEngine.engine.particleHelper.createParticleFromObject(this.gameObject);
			}
			phrase = true;
		}
	}

	public override void resetScript()
	{
		onPath = false;
		phrase = false;
		gameObject.transform.localPosition = startingLocal;
		
	}
}
