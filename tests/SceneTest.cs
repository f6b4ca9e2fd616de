// Each test builds the host's scene anew on an empty save folder and drives it with the host's commands.
using System;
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

	public void Dispose() => EngineLoop.ClearScene();
}
