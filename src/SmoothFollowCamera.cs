/*
 * Places the camera each time DoLateUpdate is called from outside. In game, while the player is
 * not running to the car, it trails the target at distance and height, damping its yaw and height,
 * and looks at it. Out of game it snaps back to the pose recorded in Awake.
 * updatePositionFromTarget eases distance and height toward new values.
 */
using UnityEngine;

public class SmoothFollowCamera : MonoBehaviour {
	public  Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private Vector3 startingPos;
	private Quaternion startingRotation;
	public  Light PoliceLight;



	[AddComponentMenu("Camera-Control/Smooth Follow")]
	
	void Awake() {
		startingPos = transform.position;
		startingRotation = transform.rotation;
	}
	
	public void DoLateUpdate () {
		if(GameEngine.engine.InGame && !GameEngine.engine.player.runningToCar) {
			lookAtPlayer();
		} else if(!GameEngine.engine.InGame || !GameEngine.engine.player.runningToCar){
			goToStartingPos();
		}
	}

	void lookAtPlayer() {
		if (!target) return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// LerpAngle takes the short way around 360 degrees; easing from 350 toward 10 passes
		// through 0, not 180.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		
		// Backs off along the damped yaw rather than the target's own yaw, so the camera swings
		// round behind the target with lag.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		// Always look at the target
		transform.LookAt (target);
	}
	
	void goToStartingPos() {
		transform.position = startingPos;
		transform.rotation = startingRotation;
	}

	public void updatePositionFromTarget(float wantedDistance, float wantedHeight) {
		// The factor is heightDamping * 50 * deltaTime; for example, 2 * 50 * 0.016 = 1.6, which
		// Mathf.Lerp clamps to 1, so at typical frame rates height and distance jump straight to
		// the wanted values.
		height = Mathf.Lerp(height, wantedHeight, heightDamping * 50 * Time.deltaTime);
		distance = Mathf.Lerp(distance, wantedDistance, heightDamping * 50 * Time.deltaTime);
	}
}
