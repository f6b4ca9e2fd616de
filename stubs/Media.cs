// Stand-in for the Unity engine's sound, camera, rendering and immediate-mode GUI: they keep their state
// (playing, enabled, the label's text) and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Camera : Behaviour
	{
		// The first camera tagged MainCamera on an active object.
		public static Camera main => EngineLoop.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
			.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Light : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour { }

	public class Sprite : Object { }

	public class Texture : Object { }

	public class RenderTexture : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		// The text of the last label drawn.
		public static string lastLabel { get; private set; }
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}
}
