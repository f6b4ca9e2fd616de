// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, RectTransform,
// Behaviour and MonoBehaviour, with Instantiate and Destroy. No renderer; EngineLoop runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// False once destroyed, as Unity's objects compare to null then.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Cloner.Instantiate(original, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		/// <summary>
		/// A delay of 0 destroys at once in this stub, and a positive delay is carried out by
		/// EngineLoop. Unity always defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj, float delay)
		{
			if (delay > 0) EngineLoop.destroys.Add((obj, Time.time + delay));
			else DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree(true);
			else if (obj is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else if (obj != null) obj.destroyed = true;
		}

		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineLoop.objects.Add(this);
			foreach (Type type in components) AddComponent(type);
		}

		public GameObject gameObject => this;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (value && activeInHierarchy) AwakeTree();
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		// A UI component, like typeof(RectTransform), gives the object a RectTransform.
		internal void MakeRect()
		{
			if (transform is RectTransform) return;
			Transform old = transform;
			var rect = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rect.gameObject = this;
			rect.parentTransform = old.parentTransform;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
			rect.children.AddRange(old.children);
			foreach (Transform child in rect.children) child.parentTransform = rect;
			components[components.IndexOf(old)] = rect;
			transform = rect;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type)) MakeRect();
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) EngineLoop.Awake(c);
			return c;
		}

		internal void AwakeTree()
		{
			foreach (Component c in components.ToArray()) EngineLoop.Awake(c);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.AwakeTree();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		// Inactive objects, and all beneath them, are passed over.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeSelf) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		internal void DestroyTree(bool detach)
		{
			if (destroyed) return;
			if (detach && transform.parentTransform != null) transform.parentTransform.children.Remove(transform);
			destroyed = true;
			EngineLoop.objects.Remove(this);
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree(false);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			// World position ignores the parents' scale in this stub; Unity applies it.
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		// As in Unity, a new parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (value == parentTransform) return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				if (!wasActive && gameObject.activeInHierarchy) gameObject.AwakeTree();
			}
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 1e-5f) rotation = Quaternion.LookRotation(direction);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, Time.time + time));
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ExecuteInEditMode : Attribute { }

	// Instantiate: copies an object tree with its components' serialized (public) fields, and points every
	// reference into the original tree at the matching clone.
	static class Cloner
	{
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.activeSelf = source.activeSelf;
			if (copy.activeSelf) copy.AwakeTree();
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			if (source.transform is RectTransform) copy.MakeRect();
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in from.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = to;
				to.children.Add(childCopy.transform);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied here; Unity's Instantiate also copies private fields
			// marked for serialization.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type type = field.FieldType;
				if (field.IsInitOnly) continue;
				if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray || typeof(IList).IsAssignableFrom(type))
					field.SetValue(to, Map(field.GetValue(from), map));
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object clone) ? clone : o;
				case Array array:
					var newArray = (Array)array.Clone();
					for (int i = 0; i < array.Length; i++) newArray.SetValue(Map(array.GetValue(i), map), i);
					return newArray;
				case IList list:
					var newList = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list) newList.Add(Map(item, map));
					return newList;
				default:
					return value;
			}
		}
	}
}
