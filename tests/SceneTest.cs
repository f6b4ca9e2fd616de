// Each test builds the host's scene anew on an empty save folder and drives it with the host's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	protected GameObject scene;
	protected string saveFolder = Directory.CreateTempSubdirectory().FullName;

	protected SceneTest()
	{
		Start();
	}

	protected GameEngine engine => GameEngine.engine;
	protected PlayerScript player => GameEngine.engine.player;

	// A new scene on the same save folder, as when the game is started again.
	protected void Start()
	{
		EngineLoop.ClearScene();
		Application.persistentDataPath = saveFolder;
		UnityEngine.Random.InitState(7);
		scene = GameScene.Build();
		Run("frames 2");
	}

	protected string Run(string commands)
	{
		var output = new StringWriter();
		foreach (string line in commands.Split('\n')) Program.Execute(scene, line.Trim(), output);
		return output.ToString();
	}

	protected T Active<T>() where T : Component => scene.GetComponentInChildren<T>();

	// Every object of the scene by that name, active or not.
	protected List<GameObject> All(string name, Transform root = null)
	{
		var found = new List<GameObject>();
		foreach (Transform child in root ?? scene.transform) {
			if (child.name == name) found.Add(child.gameObject);
			found.AddRange(All(name, child));
		}
		return found;
	}

	// A new game from the main menu, run until the convict has reached the car and it drives.
	protected void StartRun()
	{
		Run("frames 3\nclick MainMenu.PlayNewGame\nframes 50");
	}

	// Takes a spare copy of a traffic piece or pickup from its pool and stands it in the player's lane ahead.
	protected GameObject Place(string name, float ahead)
	{
		GameObject piece = All(name).First(go => !go.activeSelf);
		piece.SetActive(true);
		piece.transform.position = player.transform.position + new Vector3(ahead, 0, 0);
		return piece;
	}

	// Crashes into a police car ahead, gives up at the Continue panel and gives what show then prints.
	protected string CrashToGameOver()
	{
		Place("PoliceCar", 6);
		return Run("frames 50\nclick Continue.NoClicked\nframes 2\nshow");
	}

	// Drives frame by frame, with the car's collider off so that no traffic stops it, until done says so.
	protected void DriveUnhurt(int frames, Func<bool> done = null)
	{
		for (int i = 0; i < frames && (done == null || !done()); i++) {
			player.playerCar.GetComponent<Collider>().enabled = false;
			Run("frames 1");
		}
	}

	// Runs frames until show prints the text, and gives what it printed.
	protected string Until(string text)
	{
		string shown = "";
		for (int i = 0; i < 900 && !shown.Contains(text); i++) shown = Run("frames 1\nshow");
		return shown;
	}

	// What the game wrote to the log while running the commands.
	protected string Logged(string commands)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try {
			Run(commands);
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected StoreUI Store => engine.uiManager.menus.OfType<StoreUI>().First();

	public void Dispose() => EngineLoop.ClearScene();
}
