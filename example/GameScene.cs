// The host's part, as a Unity scene would be: builds in code the game's objects, wires their fields, and
// activates the whole once it is wired. Blank placeholders (empty sprites, textures, renderers) stand for art.
using System;
using System.Collections.Generic;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Holds every template (cars, pickups, obstacles, road pieces, goals not yet placed). It is
	/// inactive and not under the scene root, so nothing built under it is awoken here; copies are
	/// made from it instead. Build sets it before Car, Pickup and Goal run, because they place
	/// their objects under it.
	/// </summary>
	static Transform prefabs;

	// Builds the scene and activates it: GameEngine's Awake loads the save, its Start runs in the first frame.
	public static GameObject Build()
	{
		var root = new GameObject("Scene");
		// The root stays inactive while fields are wired, so no Awake runs against half-set
		// fields. Components added to an inactive tree are not awoken until the root is switched
		// on at the end of Build.
		root.SetActive(false);
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		Transform scene = root.transform;

		// GameEngine is the root's first child, so when the tree wakes, its Awake runs before the
		// other components'. That sets GameEngine.engine and loads the save before anything else
		// awakes.
		GameEngine engine = Add<GameEngine>("GameEngine", scene);
		engine.purchaseManager = engine.gameObject.AddComponent<PurchaseManager>();
		engine.audioManager = Fill(Add<AudioManager>("AudioManager", scene));
		engine.particleHelper = Add<ParticleHelper>("Particles", scene);
		// The crash effect is a template under the holder. ParticleHelper instantiates a copy at
		// each crash and destroys it after its lifeTime.
		engine.particleHelper.crashParticle = Make("Crash", prefabs, typeof(ParticleSystem));

		PlayerScript player = engine.player = Add<PlayerScript>("Player", scene);
		player.gameObject.tag = "Player";
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<splineMove>();
		// A yaw of 90 turns the player's forward to +x, the axis along which road rules measure
		// where pieces go.
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		player.turnDamper = 5;

		// The camera sits 10 behind the player's start on x and 5 up. It faces the same way and is
		// pitched 20 down. SmoothFollowCamera follows through the DoLateUpdate call made in
		// GameEngine.LateUpdate.
		GameObject cameraObject = Make("Main Camera", scene, typeof(Camera), typeof(SmoothFollowCamera), typeof(ColorCorrectionEffect));
		// Camera.main, which GameEngine.LateUpdate uses, finds the camera by this tag.
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(-10, 5, 0);
		cameraObject.transform.rotation = Quaternion.Euler(20, 90, 0);
		player.mainCamera = cameraObject.GetComponent<Camera>();
		cameraObject.GetComponent<SmoothFollowCamera>().target = player.transform;
		cameraObject.GetComponent<SmoothFollowCamera>().PoliceLight = Add<Light>("PoliceLight", cameraObject.transform);
		cameraObject.GetComponent<ColorCorrectionEffect>().textureRamp = new Texture();
		Make("FrameRate", scene, typeof(FrameRate));

		// Order matters: missions refer to cars[1], the Muscle car, and the Sedan is free. The
		// last two numbers are continues and coin multiplier, so Sports gives 2 continues and a
		// multiplier of 3.
		var cars = new List<PlayerCar> {
			Car("Sedan", 0, PlayerCar.Rating.LOW, 0, 0),
			Car("Muscle", 500, PlayerCar.Rating.MEDIUM, 1, 2),
			Car("Sports", 2000, PlayerCar.Rating.HIGH, 2, 3),
		};
		// One gas-can template serves three roles: a special drop, the item the gas goal counts,
		// and the continue panel's item. All three therefore share one object and one name.
		GameObject gasCan = Pickup("GasCan", PickupScript.type.CONTINUE);

		// The road must exist before the missions are built, since BuildMissions looks up its
		// Highway rule.
		engine.prefabManager = BuildRoad(scene, gasCan);
		engine.dailyTaskManager = Add<DailyTaskManager>("DailyLetter", scene);
		// The daily letter gets a trigger cube of side 1, like a pickup.
		Box(engine.dailyTaskManager.gameObject, 1, true);
		// Like the pooled pickups, the letter goes back (hidden) when its group is returned.
		engine.dailyTaskManager.gameObject.AddComponent<PrefabPiece>().parentContainer = root;
		// Adds twenty-six Letter children, A to Z, each named for and holding its own letter.
		for (char c = 'A'; c <= 'Z'; c++) {
			Add<Letter>(c.ToString(), engine.dailyTaskManager.transform).letter = c.ToString();
		}
		engine.achievementManager = BuildMissions(scene, cars, gasCan, engine.prefabManager);
		engine.uiManager = BuildUI(scene, cars, gasCan);

		// Switching the root on wakes the tree depth first and skips objects left inactive, such
		// as the UI panels.
		root.SetActive(true);
		return root;
	}

	static PrefabManager BuildRoad(Transform scene, GameObject gasCan)
	{
		// The manager and the obstacle generator share the road object, and each rule is made as
		// its child. That is how BuildMissions finds the Highway rule by name.
		GameObject road = Make("Road", scene, typeof(PrefabManager), typeof(PrefabObsticleGenerator));
		PrefabManager manager = road.GetComponent<PrefabManager>();
		manager.arrowPointing = Make("Arrow", scene);
		manager.runtimeGeneration = Make("RoadPieces", scene);

		GameObject intro = Make("IntroPiece", prefabs, typeof(Renderer));
		// The convict's path runs from local z 9, where the convict is placed, to z 4 on the intro
		// piece, at speed 4.
		PathManager run = Path("ConvictPath", intro.transform, new Vector3(0, 0, 9), new Vector3(0, 0, 4));
		GameObject convict = Make("Convict", intro.transform, typeof(PlayerModel), typeof(splineMove));
		convict.transform.localPosition = new Vector3(0, 0, 9);
		convict.GetComponent<splineMove>().pathContainer = run;
		convict.GetComponent<splineMove>().speed = 4;

		GameObject straight = Make("Straight", prefabs, typeof(Renderer));
		GameObject turnPiece = Make("TurnPiece", prefabs, typeof(Renderer));
		PathTriggerScript turn = turnPiece.AddComponent<PathTriggerScript>();
		// Waypoints are local to the turn piece: x climbs 5, 15, 25 while z drifts 0, -4, -8,
		// bending the path sideways over 20 units.
		turn.Path = Path("TurnPath", turn.transform, new Vector3(5, 0, 0), new Vector3(15, 0, -4), new Vector3(25, 0, -8));
		turn.reference = Make("Reference", turn.transform);
		turn.exitLane = 1;
		turn.resetPosition = true;

		// Intro alone lays a single piece, spaces pieces 60 apart, and comes out unimportant,
		// being EASY without traffic.
		Rule(road, "Intro", Difficulty.EASY, false, 1, 60, intro);
		Rule(road, "Suburbs", Difficulty.EASY, true, 4, 45, straight).ruleNames.Add("The Suburbs");
		Rule(road, "Downtown", Difficulty.MEDIUM, true, 4, 45, straight).ruleNames.Add("Downtown");
		Rule(road, "Bridge", Difficulty.HARD, true, 2, 45, straight).ruleNames.Add("The Bridge");
		// No traffic on the turn, nor on the piece where the car comes off its path.
		Rule(road, "Turn", Difficulty.HARD, false, 2, 45, turnPiece, straight);
		Rule(road, "Highway", Difficulty.INSANE, true, 6, 45, straight).ruleNames.Add("The Highway");

		// Obstacle templates each get a solid box. Cars are 4 long on x and 2 across; the
		// roadblock is 2 long and 4 across, matching the two-lane container it goes into.
		GameObject trafficCar = Make("TrafficCar", prefabs, typeof(CarScript), typeof(Rigidbody), typeof(Renderer));
		trafficCar.tag = "Car";
		Box(trafficCar, 2, false).size = new Vector3(4, 2, 2);
		GameObject policeCar = Make("PoliceCar", prefabs, typeof(Renderer));
		policeCar.tag = "PoliceCar";
		Box(policeCar, 2, false).size = new Vector3(4, 2, 2);
		GameObject roadblock = Make("Roadblock", prefabs, typeof(Renderer));
		roadblock.tag = "Obsticle";
		Box(roadblock, 2, false).size = new Vector3(2, 2, 4);
		GameObject pedestrian = Make("Pedestrian", prefabs, typeof(PeopleScript), typeof(Renderer));
		pedestrian.tag = "Obsticle";
		pedestrian.GetComponent<PeopleScript>().PathTriggerDistance = 20;
		Box(pedestrian, 1, false);
		// Walker holds both the person and its path, so each copy of the group carries its own
		// path. The person walks it from local z 0 to -2 at speed 1.
		GameObject walker = Make("Walker", prefabs);
		GameObject person = Make("Person", walker.transform, typeof(NPCScript), typeof(splineMove), typeof(Renderer));
		person.tag = "Obsticle";
		Box(person, 1, false);
		person.GetComponent<NPCScript>().myPath = Path("WalkPath", walker.transform, new Vector3(0, 0, 0), new Vector3(0, 0, -2));
		person.GetComponent<NPCScript>().PathTriggerDistance = 15;
		person.GetComponent<splineMove>().speed = 1;

		// Each container lists the templates it may place. Both sidewalks draw from the same
		// standing and walking pedestrians, coins from two COIN pickups, and Groups starts empty.
		PrefabObsticleGenerator generator = road.GetComponent<PrefabObsticleGenerator>();
		generator.containters = Container("Groups", scene);
		generator.singleLeftSideWalkFab = Container("LeftSidewalk", scene, pedestrian, walker);
		generator.singleRightSideWalkFab = Container("RightSidewalk", scene, pedestrian, walker);
		generator.middleLaneFabs = Container("MiddleLanes", scene, trafficCar, policeCar);
		generator.twoLaneFabs = Container("TwoLanes", scene, roadblock);
		generator.coinsContainer = Container("Coins", scene, Pickup("Coin", PickupScript.type.COIN), Pickup("Dollar", PickupScript.type.COIN));
		generator.specialDrops = Container("SpecialDrops", scene, Pickup("SmallMoneyBag", PickupScript.type.MONEY_BAG_SMALL),
			Pickup("MediumMoneyBag", PickupScript.type.MONEY_BAG_MED), Pickup("LargeMoneyBag", PickupScript.type.MONEY_BAG_LARGE),
			Pickup("GoldBrick", PickupScript.type.GOLD_BRICK), gasCan);
		return manager;
	}

	static AchievementManager BuildMissions(Transform scene, List<PlayerCar> cars, GameObject gasCan, PrefabManager road)
	{
		AchievementManager manager = Add<AchievementManager>("Missions", scene);
		// The default goal stays under the manager. Every other goal is made under the template
		// holder and then moved into its mission by Mission.
		manager.defaultAchievement = Goal(manager.transform, "Default", Achievement.WayToAchieve.RATE_GAME, 1, null);
		Mission(manager.transform, "Mission 1",
			Goal(null, "Drive 500 m in one run", Achievement.WayToAchieve.DISTANCE_ONE_RUN, 500, null),
			Goal(null, "Collect 50 coins in one run", Achievement.WayToAchieve.COINS_PER_RUN, 50, null),
			Goal(null, "Switch lanes 20 times in one run", Achievement.WayToAchieve.CHANGE_LANES, 20, null));
		// The gas goal counts the shared gas-can template and, like the other Mission 2 goals,
		// names cars[1] as its car.
		Achievement gas = Goal(null, "Collect 3 gas cans", Achievement.WayToAchieve.COLLECT_OBJECT, 3, cars[1]);
		gas.collectedItem = gasCan;
		Achievement highway = Goal(null, "Reach the highway", Achievement.WayToAchieve.MAKE_IT_TO_RULE_COUNT, 1, cars[1]);
		// Found by object name among the road's rules; no match leaves the rule null.
		highway.rule = Array.Find(road.GetComponentsInChildren<PrefabRule>(), r => r.name == "Highway");
		Mission(manager.transform, "Mission 2",
			Goal(null, "Drive 3000 m in total", Achievement.WayToAchieve.TOTAL_DISTANCE, 3000, cars[1]), gas, highway);
		Mission(manager.transform, "Mission 3",
			Goal(null, "Own 3 cars", Achievement.WayToAchieve.OWN_A_CAR, 3, null),
			Goal(null, "Rate the game", Achievement.WayToAchieve.RATE_GAME, 1, null),
			Goal(null, "Find today's word", Achievement.WayToAchieve.COLLECT_DAILY_WORD, 1, null));
		return manager;
	}

	static MainPanel BuildUI(Transform scene, List<PlayerCar> cars, GameObject gasCan)
	{
		// A RectTransform on the canvas makes Make give every object beneath it a RectTransform
		// too.
		GameObject canvas = Make("UI", scene, typeof(RectTransform), typeof(MainPanel));
		Transform ui = canvas.transform;

		MainMenu mainMenu = Add<MainMenu>("MainMenu", ui);
		Transform menu = mainMenu.transform;
		mainMenu.mainButtons = new[] { Button("Play", menu), Button("Cars", menu), Button("Missions", menu), Button("Achievements", menu) };
		// The leaderboard button is kept apart, in googleOnly.
		mainMenu.googleOnly = new[] { Button("Leaderboard", mainMenu.transform).gameObject };
		// Fill creates showPosition as a child RectTransform, which is then moved 100 up.
		Fill(mainMenu).showPosition.anchoredPosition = new Vector2(0, 100);

		InGameHUD hud = Add<InGameHUD>("InGameHUD", ui);
		// addition is set before Fill, so Fill leaves it alone; its Animator is switched off.
		hud.addition = Make("addition", hud.transform, typeof(Text), typeof(Animator));
		hud.addition.GetComponent<Animator>().enabled = false;
		Fill(hud);
		// Labels come after Fill, because Fill is what creates instructions and pausePanel.
		Label(hud.instructions.transform, "Tap left or right, or use the arrow keys, to change lanes");
		Label(hud.pausePanel.transform, "Paused");

		Continue continuePanel = Add<Continue>("Continue", ui);
		continuePanel.continueGems = gasCan;
		continuePanel.normalColor = Color.white;
		continuePanel.redColor = Color.red;
		Fill(continuePanel);

		GameOver gameOver = Add<GameOver>("GameOver", ui);
		gameOver.dailyWordsUI = Fill(Add<DailyWords>("DailyWords", gameOver.transform));
		// Five letter slots go under the wordSlots object that Fill just made.
		for (int i = 1; i <= 5; i++) Add<Text>("Letter" + i, gameOver.dailyWordsUI.wordSlots.transform);
		gameOver.purchaseUI = Fill(Add<PurchaseUI>("PurchaseUI", gameOver.transform));
		Fill(gameOver);

		StoreUI store = Add<StoreUI>("StoreUI", ui);
		store.cars = cars;
		store.statsPane = Fill(Add<StatsPanel>("Stats", store.transform));
		store.purchaseUI = Fill(Add<PurchaseUI>("PurchaseUI", store.transform));
		Fill(store);

		AchiementsUI missions = Add<AchiementsUI>("Missions", ui);
		// anyCar is a template of its own under the holder, outside the store's car list.
		missions.anyCar = Car("AnyCar", 0, PlayerCar.Rating.LOW, 0, 0);
		missions.anyCar.dislplayName = "Any car";
		missions.slot1 = Slot("Slot1", missions.transform);
		missions.slot2 = Slot("Slot2", missions.transform);
		missions.slot3 = Slot("Slot3", missions.transform);
		Fill(missions);

		AchievementPopup popup = Fill(Add<AchievementPopup>("AchievementPopup", ui));
		DailyWordPopup wordPopup = Fill(Add<DailyWordPopup>("DailyWordPopup", ui));
		wordPopup.locked = Color.grey;
		wordPopup.Unlocked = Color.green;
		for (int i = 1; i <= 5; i++) Add<Text>("Letter" + i, wordPopup.transform);
		ZonePopup zone = Add<ZonePopup>("ZonePopup", ui);
		zone.gameObject.AddComponent<Text>();

		MainPanel panel = canvas.GetComponent<MainPanel>();
		// Every panel starts inactive, so the root's activation does not wake it; each panel wakes
		// when it is first switched on.
		panel.menus = new List<PanelBase> { mainMenu, hud, continuePanel, gameOver, store, missions, popup, wordPopup, zone };
		foreach (PanelBase p in panel.menus) p.gameObject.SetActive(false);
		return panel;
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		// Setting parent keeps the new object's world position, the origin. Its local position is
		// therefore the origin as seen from the parent, and callers that need a place set
		// localPosition afterwards.
		go.transform.parent = parent;
		// Under the UI every object is laid out by a RectTransform.
		if (parent is RectTransform) go.AddComponent<RectTransform>();
		// Components are added in the order given, each woken at once only if the object is
		// already active in the hierarchy.
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Creates one new child object carrying a single component of type T, and returns the
	/// component rather than the object.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

	// Gives each empty Text, Image, Button, GameObject, RectTransform and AudioSource field a child object of
	// the field's name, each empty Sprite field a blank sprite, and each empty list of sources one source.
	static T Fill<T>(T component) where T : Component
	{
		// Only public instance fields are examined; private ones are never filled.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType;
			object value = field.GetValue(component);
			// An empty list is not null, so this test comes before the skip. A list with no
			// sources gets one child AudioSource named after the field.
			if (value is List<AudioSource> sources && sources.Count == 0) sources.Add(Add<AudioSource>(field.Name, component.transform));
			// Fields the caller already set are kept, which is why Fill runs after hand wiring.
			if (value != null) continue;
			if (type == typeof(Sprite)) field.SetValue(component, new Sprite { name = field.Name });
			else if (type == typeof(Button)) field.SetValue(component, Button(field.Name, component.transform));
			else if (type == typeof(GameObject)) field.SetValue(component, Make(field.Name, component.transform, typeof(RectTransform)));
			else if (type == typeof(Text) || type == typeof(Image) || type == typeof(RectTransform) || type == typeof(AudioSource))
				field.SetValue(component, Make(field.Name, component.transform).AddComponent(type));
		}
		return component;
	}

	static Button Button(string name, Transform parent)
	{
		// A button object carries Button and Image, plus a caption child named like the button
		// itself.
		GameObject go = Make(name, parent, typeof(Button), typeof(Image));
		Label(go.transform, name);
		return go.GetComponent<Button>();
	}

	/// <summary>
	/// The caption object is named after its parent.
	/// </summary>
	static void Label(Transform parent, string text) => Add<Text>(parent.name, parent).text = text;

	static AchievementSlot Slot(string name, Transform parent)
	{
		AchievementSlot slot = Add<AchievementSlot>(name, parent);
		// The slot gets an Image on itself before Fill adds its parts.
		slot.gameObject.AddComponent<Image>();
		return Fill(slot);
	}

	static PlayerCar Car(string name, int cost, PlayerCar.Rating rating, int continues, int multiplier)
	{
		PlayerCar car = Add<PlayerCar>(name, prefabs);
		// A 4 by 2 by 2 solid box, long along x like the traffic cars.
		Box(car.gameObject, 2, false).size = new Vector3(4, 2, 2);
		car.carModel = Make("Model", car.transform, typeof(Renderer));
		car.cost = cost;
		// One rating sets both values; for example, MEDIUM gives speed 25 and handling 1 through
		// PlayerCar's tables.
		car.speed = car.handling = rating;
		car.continues = continues;
		car.coinMultiplier = multiplier;
		car.dislplayName = name;
		// A blank placeholder sprite, named after the car.
		car.imageOfCar = new Sprite { name = name };
		return car;
	}

	static GameObject Pickup(string name, PickupScript.type type)
	{
		PickupScript pickup = Add<PickupScript>(name, prefabs);
		pickup.pickupType = type;
		pickup.gameObject.AddComponent<Renderer>();
		// Pickups are trigger boxes of side 1.
		Box(pickup.gameObject, 1, true);
		// The sparkle is a child, so every copy of the pickup carries its own.
		pickup.particle = Add<ParticleSystem>("Sparkle", pickup.transform);
		return pickup.gameObject;
	}

	static Collider Box(GameObject go, float size, bool trigger)
	{
		// A cube of side size; callers reshape the car and roadblock boxes afterwards.
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(size, size, size);
		box.isTrigger = trigger;
		return box;
	}

	static PathManager Path(string name, Transform parent, params Vector3[] points)
	{
		PathManager path = Add<PathManager>(name, parent);
		// One waypoint child per point, placed by local position, so the path keeps its shape
		// wherever its parent goes. For example, WalkPath gets Waypoint0 at 0 and Waypoint1 two
		// back on z.
		path.waypoints = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++) {
			path.waypoints[i] = Make("Waypoint" + i, path.transform).transform;
			path.waypoints[i].localPosition = points[i];
		}
		return path;
	}

	static PrefabRule Rule(GameObject road, string name, Difficulty difficulty, bool traffic, int pieces, float distance, params GameObject[] prefabList)
	{
		PrefabRule rule = Add<PrefabRule>(name, road.transform);
		rule.difficulty = difficulty;
		rule.hasTraffic = traffic;
		rule.numberOfPieces = pieces;
		rule.RepeatDistance = distance;
		// A rule is important unless it is easy with no traffic: Intro (EASY, no traffic) gives
		// false, Suburbs (EASY, traffic) gives true.
		rule.importantRule = difficulty != Difficulty.EASY || traffic;
		// Pieces are laid in list order and wrap around, so with Turn's two entries the turn piece
		// comes first, then the straight.
		rule.prefabs.AddRange(prefabList);
		return rule;
	}

	static PrefabContainer Container(string name, Transform parent, params GameObject[] prefabList)
	{
		PrefabContainer container = Add<PrefabContainer>(name, parent);
		container.prefabs.AddRange(prefabList);
		return container;
	}

	static Achievement Goal(Transform parent, string description, Achievement.WayToAchieve way, int value, PlayerCar car)
	{
		// The description names the object and fills the text. With no parent, the goal waits
		// under the template holder.
		Achievement goal = Add<Achievement>(description, parent ?? prefabs);
		goal.discription = description;
		goal.AchievedBy = way;
		goal.value = value;
		goal.completedCar = car;
		return goal;
	}

	static void Mission(Transform parent, string name, params Achievement[] goals)
	{
		MissionHolder mission = Add<MissionHolder>(name, parent);
		// Reparenting keeps world position. Only the first three goals fill the slots, so at least
		// three are needed.
		foreach (Achievement goal in goals) goal.transform.parent = mission.transform;
		mission.achievement1 = goals[0];
		mission.achievement2 = goals[1];
		mission.achievement3 = goals[2];
	}
}
