// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and Button keep their state and draw nothing.
// Each gives its object a RectTransform.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite overrideSprite;
	}

	public class Selectable : EventSystems.UIBehaviour { }

	public class Button : Selectable { }
}
