// Stand-in for the Unity engine's physics, plain: a Rigidbody moves its object by its velocity each frame,
// and axis-aligned boxes around objects report the start of an overlap as OnTriggerEnter or OnCollisionEnter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// The box's full size, centred on the object.
		public Vector3 size = Vector3.one;

		// The Rigidbody on this object or on a parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Mathf.Abs(a.x - b.x) * 2 < size.x + other.size.x
				&& Mathf.Abs(a.y - b.y) * 2 < size.y + other.size.y
				&& Mathf.Abs(a.z - b.z) * 2 < size.z + other.size.z;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Step(float deltaTime)
		{
			List<GameObject> active = EngineLoop.objects.Where(go => go.activeInHierarchy).ToList();
			foreach (Rigidbody body in active.SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
				body.transform.position += body.velocity * deltaTime;

			List<Collider> colliders = active.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((bodies[a] == null && bodies[b] == null) || bodies[a] == bodies[b] || !a.Overlaps(b)) continue;
					now.Add((a, b));
				}
			var begun = now.Where(pair => !contacts.Contains(pair)).ToList();
			contacts = now;
			foreach (var (a, b) in begun)
			{
				if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.enabled || !b.enabled) continue;
				Tell(a, b, bodies[a]);
				Tell(b, a, bodies[b]);
			}
		}

		internal static void Clear() => contacts.Clear();

		// To the behaviours of the collider's object and of its Rigidbody's object.
		static void Tell(Collider self, Collider other, Rigidbody body)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			var targets = self.gameObject.components.OfType<MonoBehaviour>().ToList();
			if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.gameObject.components.OfType<MonoBehaviour>());
			foreach (MonoBehaviour b in targets)
			{
				if (trigger) EngineLoop.Send(b, "OnTriggerEnter", other);
				else EngineLoop.Send(b, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
			}
		}
	}
}
