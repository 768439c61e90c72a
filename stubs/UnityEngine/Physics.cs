// Stand-in for Unity's Physics: there is no solver (nothing is pushed or moved), so casts and overlap checks hit nothing.
// Contacts are reported as the engine reports them: each physics step (Step, after FixedUpdate) the enabled colliders of
// active objects whose world volumes (axis-aligned boxes, see Collider.bounds) overlap, at least one of the two with a
// Rigidbody on its object or a parent, get OnTriggerEnter when they start to touch and OnTriggerExit when they part (either
// is a trigger), else OnCollisionEnter with a Collision naming the other collider. Both objects' behaviours get it; the
// rigidbody's own object, where it is a parent, does not (nothing in the game listens there). A kinematic body counts too.
// Each report is logged ("[contact] ..."), as nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		private static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
		private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			return false;
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask = -5)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return false;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(Pair(collider1, collider2));
			else ignored.Remove(Pair(collider1, collider2));
		}

		/// <summary>Stand-in only: one physics step's contacts (PlayerLoop.Frame calls it after FixedUpdate).</summary>
		internal static void Step()
		{
			List<Collider> bodies = new List<Collider>(), others = new List<Collider>();
			foreach (GameObject go in GameObject.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.AllComponents())
						if (c is Collider collider && collider.enabled) (Body(collider) != null ? bodies : others).Add(collider);
			List<Bounds> bodyBounds = bodies.ConvertAll(c => c.bounds), otherBounds = others.ConvertAll(c => c.bounds);

			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < bodies.Count; i++)
			{
				for (int j = i + 1; j < bodies.Count; j++)
					if (!ReferenceEquals(Body(bodies[i]), Body(bodies[j])) && bodyBounds[i].Intersects(bodyBounds[j])) Touch(bodies[i], bodies[j], now);
				for (int j = 0; j < others.Count; j++)
					if (bodyBounds[i].Intersects(otherBounds[j])) Touch(bodies[i], others[j], now);
			}

			Dictionary<(Collider, Collider), bool> before = touching;
			touching = now;
			foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
				if (!before.ContainsKey(pair.Key)) Report(pair.Key, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter");
			// Only colliders that still take part leave a trigger; one disabled or deactivated reports nothing.
			foreach (KeyValuePair<(Collider, Collider), bool> pair in before)
				if (pair.Value && !now.ContainsKey(pair.Key) && Taking(pair.Key.Item1) && Taking(pair.Key.Item2)) Report(pair.Key, "OnTriggerExit");
		}

		// The rigidbody a collider moves with: on its object or the nearest parent.
		private static Rigidbody Body(Collider collider)
		{
			for (Transform t = collider.transform; t != null; t = t.parent)
			{
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null) return body;
			}
			return null;
		}

		private static (Collider, Collider) Pair(Collider a, Collider b)
		{
			return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
		}

		private static void Touch(Collider a, Collider b, Dictionary<(Collider, Collider), bool> now)
		{
			(Collider, Collider) pair = Pair(a, b);
			if (!ignored.Contains(pair)) now[pair] = a.isTrigger || b.isTrigger;
		}

		private static bool Taking(Collider c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		private static void Report((Collider a, Collider b) pair, string message)
		{
			bool collision = message == "OnCollisionEnter";
			Debug.Log("[contact] " + message + ": " + pair.a.name + ", " + pair.b.name);
			PlayerLoop.Send(pair.a.gameObject, message, collision ? new Collision(pair.b) : (object)pair.b);
			PlayerLoop.Send(pair.b.gameObject, message, collision ? new Collision(pair.a) : (object)pair.a);
		}
	}
}
