/*
 * Moves a traffic car along +x at a fixed 5 units per second while the player can move and is
 * within 50 units, stops it otherwise, and deactivates it on contact with objects tagged PoliceCar
 * or Turn.
 */
using UnityEngine;

public class CarScript : MonoBehaviour {
	public float Speed;
	public Vector3 startingPosition;

	public bool honked;
	// Use this for initialization
	void Awake () {
		startingPosition = gameObject.transform.localPosition;
		transform.rotation = Quaternion.Euler(0, 90, 0);

	}
	
	// Update is called once per frame
	void Update () {
		if(GameEngine.engine.player.canMove() && Vector3.Distance(transform.position,GameEngine.engine.player.gameObject.transform.position) < 50) {
			gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(5, 0, 0);
			// The honk is rolled only on the first frame in range, because honked is set right
			// after and cleared only when the car stops, so each approach has a 5% chance of one
			// honk.
			if(Random.value <= 0.05f && !honked) {
				GameEngine.engine.audioManager.PlayCarHonk();
			}
			honked = true;
		} else {
			gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(0, 0, 0);
			honked = false;
		}
	}

	void OnCollisionEnter(Collision collision) {
		doCollision(collision);
	}



	void doCollision(Collision collision) {
		string tag = collision.gameObject.tag;
		if(tag == "PoliceCar" || tag == "Turn")
		{
			gameObject.SetActive(false);
		}
	}
}
