/*
 * Drives the player's car in a lane-based driving game. Each frame DoUpdate either steers across
 * four lanes while Rigidbody velocity moves the car along +x, or, while a turn path is set, lets
 * the spline mover carry it to the path's last waypoint. Input handlers change currentLane and
 * briefly tilt the yaw target, collisions wreck the car, and trigger contacts award coins scaled
 * by the car's multiplier. When the car is shifted back in x, DoUpdate returns the amount removed
 * and resetTravelDistance accumulates it. playerCar is assigned only by setCarModel, and speed,
 * reset and lane code all read it.
 */
using UnityEngine;

public class PlayerScript : InputController {

	public Camera mainCamera;
	public PlayerCar playerCar { get; set; }
	public float difficultySpeed { get; set; }
	/// <summary>
	/// Sum of every x amount removed from the transform by a shift back; CurrentDistance adds the
	/// current x to it.
	/// </summary>
	private float resetTravelDistance;
	public int continuesRemaining { get; set; }
	
	private bool wrecked;
	
	/// <summary>
	/// Degrees the yaw target is moved off startingAngle during a lane change, giving 80 in one
	/// direction and 100 in the other.
	/// </summary>
	private float maxOffset = 10;

	private float startingAngle = 90;
	/// <summary>
	/// Yaw target that moveCar lerps toward; it returns to startingAngle once reached.
	/// </summary>
	private float turnTo = 90;

	
	/// <summary>
	/// Lanes run from 0 to 3, and 3 is the start lane.
	/// </summary>
	private  int currentLane = 3;

	public int wreckNumber { get; set; }
	public int coinNumber { get; set; }
	public int laneSwitchCount { get; set; }
	public int turnCount { get; set; }
	private PathTriggerScript pathTriggerScript;
	public float turnDamper;
	public float laneSwitchDamper = 3;
	public Vector3 startingPosition { get; private set; }

	/// <summary>
	/// True from setPath until checkPathProgress sees the final waypoint.
	/// </summary>
	public bool onPath { get; private set; }
	private Transform _transform;
	
	public GameObject convictModel;
	public bool runningToCar { get; set; }

	private bool blinkCar = false;
	/// <summary>
	/// Seconds left before the next renderer toggle while blinking.
	/// </summary>
	private float deltaBlink = 0f;
	
	void Start() {
		_transform = transform;
		startingPosition = gameObject.transform.position;
	}
	
	/// <summary>
	/// There are three cases. Free driving steers and moves the car. On a path, only velocity is
	/// set and completion is checked. Otherwise, when the game is not running, the car is wrecked,
	/// or the convict is running, moveCar(0) stops the car. Returns the x shift applied this frame,
	/// or 0.
	/// </summary>
	public float DoUpdate(float deltaTime) {
		blink(deltaTime);
		// Polling the convict's run before the movement checks lets runningToCar clear on the same
		// frame the last waypoint is reached.
		if(runningToCar) {
			madeItToCar();
		}
		if(GameEngine.engine.isGameRunning() && !onPath && canMove() && !runningToCar) {
			return moveCar(totalSpeeed());
		}
		else if(GameEngine.engine.isGameRunning() && canMove() && !runningToCar) {
			// x velocity is still set while the spline mover carries the car along the path.
			gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(totalSpeeed(),0,0);
			return checkPathProgress();
		}
		return moveCar(0);
	}

	private float totalSpeeed() {
		// Capped at 55; for example, difficulty 40 plus car speed 20 gives 55, not 60.
		return Mathf.Min(55, difficultySpeed + playerCar.getSpeed());
	}

	public void runToCar() {
		runningToCar = true;
		SWS.splineMove move = convictModel.GetComponent<SWS.splineMove>();
		move.ResetMove();
		move.StartMove();
	}

	private void madeItToCar() {
		SWS.splineMove move = convictModel.GetComponent<SWS.splineMove>();
		// Done when the mover's index is the last one; for example, a path of 6 waypoints finishes
		// at index 5.
		if(move.currentPoint == move.pathContainer.waypoints.Length - 1) {
			runningToCar = false;
			move.ResetMove();
			GameEngine.engine.audioManager.playCarDrivingMusic();
		}
	}
	
	private void blink(float deltaTime) {
		if(blinkCar) {
			// The renderer toggles each time the countdown reaches zero and the countdown restarts
			// at 0.1 s, so the car flashes roughly five times a second.
			if(deltaBlink <= 0) {
				playerCar.carModel.GetComponent<Renderer>().enabled = !playerCar.carModel.GetComponent<Renderer>().enabled;
				deltaBlink = 0.1f;
			}
			else {
				deltaBlink -= deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Moves toward a higher lane index up to 3 and yaws to 80 degrees, so the car angles while
	/// getLanePosition eases z across.
	/// </summary>
	protected override void swipeLeft() {
		if(currentLane < 3 )
		{
			laneSwitchCount++;
			currentLane++;
			turnTo = startingAngle - maxOffset;
	    }
	}

	/// <summary>
	/// Mirror of swipeLeft: moves toward a lower lane index down to 0 and yaws to 100 degrees.
	/// </summary>
	protected override void swipeRight()
	{
		if(currentLane > 0)
		{
			laneSwitchCount++;
			currentLane--;
			turnTo = startingAngle + maxOffset;
		}
	}

	/// <summary>
	/// Same as swipeLeft, for keyboard input.
	/// </summary>
	protected override void leftKey() {
		if(currentLane < 3 )
		{
			laneSwitchCount++;
			currentLane++;
			turnTo = startingAngle - maxOffset;
	    }
	}

	/// <summary>
	/// Same as swipeRight, for keyboard input.
	/// </summary>
	protected override void rightKey()
	{
		if(currentLane > 0)
		{
			laneSwitchCount++;
			currentLane--;
			turnTo = startingAngle + maxOffset;
		}
	}

	public bool canMove() {
		return !wrecked;
	}

	/// <summary>
	/// Restores the start of a run by clearing the wreck, lane, counters, difficulty, accumulated
	/// distance and blinking, and refilling continues from the current car. Always returns 0.
	/// </summary>
	public float reset() {
		wrecked = false;
		turnTo = startingAngle;
		_transform.position = startingPosition;
		currentLane = 3;
		wreckNumber = 0;
		turnCount = 0;
		laneSwitchCount = 0;
		coinNumber = 0;
		resetTravelDistance = 0;
		difficultySpeed = 0;
		continuesRemaining = playerCar.continues;
		runningToCar = false;
		blinkCar = false;
		return 0;
	}
	
	
	public void setTurnAngle(float angle) {
		turnTo = angle;
	}

	public float moveCar(float speed) {
		if(canMove()) {
			// The lerp factor is (turnDamper + handling) * deltaTime; for example, (5 + 1) * 0.016
			// ≈ 0.1 closes about a tenth of the remaining yaw each frame.
			_transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.Euler(0,turnTo,0), (turnDamper + playerCar.getHandlingTurnDampter()) * Time.deltaTime);
			// Once within 0.01 degrees of the target, the target goes back to straight ahead, so
			// the lane-change tilt unwinds.
			if((Mathf.Abs(_transform.rotation.eulerAngles.y - turnTo) < 0.01)) {
				turnTo = startingAngle;
			}

			// Only z is written directly; x advances through the Rigidbody velocity.
			_transform.position = new Vector3(_transform.position.x, _transform.position.y, getLanePosition());
		}
		// Velocity is set even when wrecked, which is how DoUpdate's moveCar(0) halts the car.
		gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(speed,0,0);

		// Past x = 10000 the whole x is subtracted and the yaw straightened. For example, 10003.5
		// becomes 0, and 10003.5 is added to resetTravelDistance and returned, so CurrentDistance
		// keeps counting up.
		if(_transform.position.x > 10000f) {
			float conservedXPosition = _transform.position.x;
			_transform.position -= new Vector3(conservedXPosition,0,0);
			_transform.rotation = Quaternion.Euler(0,startingAngle,0);
			resetTravelDistance += conservedXPosition;
			return conservedXPosition;
		}
		return 0f;
	}

	/// <summary>
	/// Eases z toward the lane's offset from the start z: lanes 0 to 3 sit at -5.7, -3, 0 and +2.7.
	/// Any other lane value returns the absolute z of 0.
	/// </summary>
	private float getLanePosition() {
		switch (currentLane) {
		case 0:
			return Mathf.Lerp(_transform.position.z, startingPosition.z - 5.7f, (playerCar.getHandlingLaneSwitch()+ laneSwitchDamper) * Time.deltaTime);
		case 1:
			return Mathf.Lerp(_transform.position.z, startingPosition.z - 3f, (playerCar.getHandlingLaneSwitch()+ laneSwitchDamper) * Time.deltaTime);
		case 2:
			return Mathf.Lerp(_transform.position.z, startingPosition.z , (playerCar.getHandlingLaneSwitch()+ laneSwitchDamper) * Time.deltaTime);
		case 3:
			return Mathf.Lerp(_transform.position.z, startingPosition.z + 2.7f, (playerCar.getHandlingLaneSwitch()+ laneSwitchDamper) * Time.deltaTime);
		}
		return 0;
	}

	public float CurrentAngle {
		get {
			return turnTo;
		}
	}

	/// <summary>
	/// The cast truncates; for example, 20000 already shifted plus an x of 12.7 gives 20012.
	/// </summary>
	public int CurrentDistance {
		get {
			return (int)(resetTravelDistance + _transform.position.x);
		}
	}


	void OnCollisionEnter(Collision collision) {

		// Any of these tags, or the one named object, wrecks the car; wreckCar ignores repeats
		// until revive or reset.
		if (collision.gameObject.tag == "PoliceCar" || collision.gameObject.tag == "Car" || collision.gameObject.tag == "Obsticle"|| collision.gameObject.name == "Clive Cop v1.3") {
			wreckCar(collision);
		}
	}



	void OnTriggerEnter(Collider other) {
		// A pickup counts only while its renderer is visible, because collecting it hides the
		// renderer instead of destroying it. This stops a second collection.
		if(other.gameObject.GetComponentInChildren<PickupScript>() != null && other.gameObject.GetComponent<Renderer>().enabled) {
			PickupScript pickup = other.gameObject.GetComponentInChildren<PickupScript>();
			switch(pickup.pickupType) {
				case PickupScript.type.COIN:
					// A multiplier of 0 or below counts as 1; for example, a multiplier of 3 makes
					// a coin worth 3 and a small bag worth 30.
					GameEngine.engine.incrementCoinCount(playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1);
					coinNumber += playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1;
					GameEngine.engine.audioManager.playPickupSound();
					break;
				case PickupScript.type.MONEY_BAG_SMALL:
					GameEngine.engine.incrementCoinCount(10 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					coinNumber += 10 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1);
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+" + 10 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1) + " Coins");
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.COIN_ADDITION, "+" + 10 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					GameEngine.engine.audioManager.PlaySpecialPickup();
					break;
				case PickupScript.type.MONEY_BAG_MED:
					GameEngine.engine.incrementCoinCount(25 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					coinNumber += 25 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1);
					GameEngine.engine.audioManager.PlaySpecialPickup();
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+" + 25 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1) + " Coins");
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.COIN_ADDITION, "+" + 25 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					break;
				case PickupScript.type.MONEY_BAG_LARGE:
					GameEngine.engine.incrementCoinCount(50 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					coinNumber += 50 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1);
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+" + 50 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1) + " Coins");
					GameEngine.engine.audioManager.PlaySpecialPickup();
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.COIN_ADDITION, "+" + 50 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					break;
				case PickupScript.type.GOLD_BRICK:
					GameEngine.engine.incrementCoinCount(100 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					coinNumber += 100 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1);
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+" + 100 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1) + " Coins");
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.COIN_ADDITION, "+" + 100 * (playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier : 1));
					GameEngine.engine.audioManager.PlaySpecialPickup();
					break;
				// Awards no coins, only a message and a sound, plus the pickup event queued below.
				case PickupScript.type.CONTINUE:
					GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+1 Gas can!");
					GameEngine.engine.audioManager.PlaySpecialPickup();
					break;
				default:
					GameEngine.engine.audioManager.PlaySpecialPickup();
					break;
			}
			
			// Hiding the renderer marks the item as taken for the visibility check above;
			// PickupScript.resetScript shows it again.
			other.gameObject.GetComponent<Renderer>().enabled = false;
			other.gameObject.GetComponentInChildren<PickupScript>().DisableParticle();
			GameEngine.engine.AddEventToQueue(other.gameObject, Game.GameEvent.GameEventType.PLAYER_ITEM_PICKUP);
		}
		// This is checked separately from the pickup branch, so an object carrying both components
		// queues two pickup events.
		if(other.gameObject.GetComponentInChildren<DailyTaskManager>() != null) {
			GameEngine.engine.audioManager.PlaySpecialPickup();
			GameEngine.engine.AddEventToQueue(other.gameObject, Game.GameEvent.GameEventType.PLAYER_ITEM_PICKUP);
		}
	}

	void wreckCar(Collision collision) {
		// The wrecked flag makes repeated contacts in one crash count as one wreck and one event.
		if(!wrecked) {
			wrecked = true;
			GameEngine.engine.particleHelper.createParticleFromCollision(collision);
			gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(0,0,0);
			
			GameEngine.engine.audioManager.playCarWreck();
			wreckNumber++;
			
			GameEngine.engine.AddSimpleEventToQueue(Game.GameEvent.GameEventType.PLAYER_WRECKED);
			
		}
	}

	/// <summary>
	/// Clears the wreck but disables the car's collider for 2 s while the model blinks, so the car
	/// cannot be wrecked again at once. SetHittable restores collision and visibility.
	/// </summary>
	public void revive() {
		GameEngine.engine.audioManager.RevivePlayer.Play();
		playerCar.GetComponent<Collider>().enabled = false;
		wrecked = false;
		blinkCar = true;
		
		Invoke("SetHittable", 2f);
	}

	private void SetHittable() {
		blinkCar = false;	
		playerCar.GetComponent<Collider>().enabled = true;
		// The renderer is forced on because the blink may have stopped on an off toggle.
		playerCar.carModel.GetComponent<Renderer>().enabled = true;
	}

	public int CurrentLane {
		get { return currentLane; }
		set { currentLane = value; }
	}

	/// <summary>
	/// Hands movement to the spline mover at the current capped speed, after which DoUpdate only
	/// sets velocity and calls checkPathProgress. The collider stays off for the whole path until
	/// checkPathProgress re-enables it.
	/// </summary>
	public void setPath(SWS.PathManager path, PathTriggerScript script) {
		pathTriggerScript = script;
		SWS.splineMove move = GetComponent<SWS.splineMove>();
		move.SetPath(path);
		move.ChangeSpeed(totalSpeeed());
		onPath = true;
		
		GameEngine.engine.audioManager.playCarScreech();
		GameEngine.engine.audioManager.PlayerStartedOnPath();
		playerCar.GetComponent<Collider>().enabled = false;
		turnCount++;
	}
	
	public float checkPathProgress() {
		
		SWS.splineMove move = GetComponent<SWS.splineMove>();
		// Done when the mover sits on the last waypoint. Clearing the mover's path and index makes
		// later calls do nothing until setPath runs again.
		if(move.pathContainer != null && move.pathContainer.waypoints.Length - 1 == move.currentPoint) {
			onPath = false;
			move.pathContainer = null;
			move.currentPoint = 0;
			// The lane after the turn comes from the trigger, not from input.
			currentLane = pathTriggerScript.exitLane;
			
			GameEngine.engine.audioManager.playCarScreech();
			GameEngine.engine.audioManager.PlayerGotOffPath();
			
			playerCar.GetComponent<Collider>().enabled = true;
			// A resetting trigger puts the car back at its start position, deactivates the
			// trigger, and straightens the car and main camera. It then moves the prefab manager
			// to its next rule and returns the x it left, just as moveCar returns its shift.
			if(pathTriggerScript.resetPosition) {
				float posX = transform.position.x;
				_transform.position = startingPosition;
				turnTo = startingAngle;
				pathTriggerScript.gameObject.SetActive(false);
				pathTriggerScript = null;
				
				Camera.main.transform.rotation = Quaternion.Euler(0,90,0);
				_transform.rotation = Quaternion.Euler(0,startingAngle,0);
				GameEngine.engine.prefabManager.moveToNextRule();
				resetTravelDistance += posX;
				return posX;	
			}
		}
		return 0;
	}

	public void setCarModel(PlayerCar carModel) {
		if(playerCar) {
			Destroy(playerCar.gameObject);
		}
		// The clone becomes a child at zero local offset and rotation so it follows this
		// transform; copying the name drops the "(Clone)" suffix Unity adds.
		playerCar = ((PlayerCar)Instantiate(carModel, Vector3.zero, Quaternion.identity));
		playerCar.name = carModel.name;
		playerCar.transform.parent = transform;
		playerCar.transform.localPosition = Vector3.zero;
		playerCar.transform.localRotation = Quaternion.identity;
		// Continues come from the new car, so swapping cars refills them.
		continuesRemaining = playerCar.continues;
	}
}
