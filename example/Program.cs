// The host program: builds the game's scene, then runs it on commands read from standard input, one a line,
// each frame lasting 1/30 s. The commands are listed in the README.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float FrameLength = 1 / 30f;

	public static void Main()
	{
		GameObject scene = GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Execute(scene, line.Trim(), Console.Out);
			} catch (Exception e) when (e is FormatException || e is ArgumentException) {
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	public static void Execute(GameObject scene, string line, TextWriter output)
	{
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || line.StartsWith("#")) return;
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "frames":
			for (int i = int.Parse(argument); i > 0; i--) EngineLoop.RunFrame(FrameLength);
			break;
		case "key":
			EngineLoop.PressKey(Enum.Parse<KeyCode>(argument));
			break;
		case "touch":
			EngineLoop.BeginTouch(float.Parse(argument));
			break;
		case "background":
			EngineLoop.SendApplicationPause(true);
			break;
		case "click":
			Click(scene, argument, output);
			break;
		case "show":
			Show(scene, output);
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
	}

	// A button press: the public method on the active component of that type.
	static void Click(GameObject scene, string target, TextWriter output)
	{
		string[] parts = target.Split('.');
		MonoBehaviour component = scene.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
		MethodInfo method = component?.GetType().GetMethod(parts.Length > 1 ? parts[1] : "", Type.EmptyTypes);
		if (component == null || method == null) {
			output.WriteLine("no active " + target);
			return;
		}
		method.Invoke(component, null);
	}

	// Each active Text under the UI as Panel/field: text, then the player.
	static void Show(GameObject scene, TextWriter output)
	{
		foreach (Transform panel in GameEngine.engine.uiManager.transform) {
			foreach (Text text in panel.GetComponentsInChildren<Text>()) {
				string path = text.name;
				for (Transform t = text.transform.parent; text.transform != panel && t != panel; t = t.parent) {
					if (t.name != path.Split('/')[0]) path = t.name + "/" + path;
				}
				output.WriteLine(panel.name + "/" + path + ": " + text.text);
			}
		}
		PlayerScript player = GameEngine.engine.player;
		output.WriteLine("Player: lane " + player.CurrentLane + ", " + player.CurrentDistance + " m, " + player.coinNumber + " coins");
	}
}
