// Stand-in for the Unity engine's player loop and its services (Time, Input, Screen, Application, Debug,
// Resources). The host program drives it: EngineLoop.RunFrame runs one frame of the given length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();

		// Physics, Start, Update, LateUpdate, OnGUI, OnRenderImage on camera objects, then due Invokes and Destroys.
		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours()) Send(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
			foreach (MonoBehaviour b in Behaviours())
				if (b.GetComponent<Camera>() != null) Send(b, "OnRenderImage", source, destination);
			foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (call.target) Call(call.target, call.method);
			}
			foreach (var d in destroys.Where(i => i.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				Object.DestroyImmediate(d.target);
			}
		}

		// The key is down in the next frame and up in the one after.
		public static void PressKey(KeyCode key) => Input.pendingDown.Add(key);

		// A touch beginning at pixel x (half way up the screen) in the next frame.
		public static void BeginTouch(float x) =>
			Input.pendingTouches.Add(new Touch { position = new Vector2(x, Screen.height / 2f), phase = TouchPhase.Began });

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationPause", paused);
		}

		// Drops every object and resets the clock, input and sound, for a new scene.
		public static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray()) go.DestroyTree(false);
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			AudioListener.pause = false;
			Input.Reset();
		}

		internal static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray())
				.Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		// Unity's messages go only to enabled behaviours on active objects.
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, args);
		}

		// Finds the method by name on the class or its bases, whatever its visibility.
		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			Type type = b.GetType();
			if (!messages.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= args.Length);
				messages[(type, name)] = method;
			}
			if (method != null)
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args.Take(method.GetParameters().Length).ToArray(), null);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		// 0 stops the game: deltaTime is then 0.
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		internal static List<Touch> pendingTouches = new List<Touch>();

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		internal static void NextFrame()
		{
			down = pendingDown;
			up = pendingUp;
			pendingUp = new HashSet<KeyCode>(down);
			pendingDown = new HashSet<KeyCode>();
			touches = pendingTouches.ToArray();
			pendingTouches.Clear();
		}

		internal static void Reset()
		{
			pendingDown.Clear();
			pendingUp.Clear();
			pendingTouches.Clear();
			NextFrame();
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lane-runner");

		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		// A folder of the game's own; a test may point it elsewhere.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		// Reads Resources/<path>.txt beside the program.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = path };
		}
	}
}
