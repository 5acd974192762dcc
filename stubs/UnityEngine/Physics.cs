// Part of the stand-in for the Unity engine: Physics (queries, trigger messages, the rigid-body step) and RaycastHit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>What a query hit: the point, the surface normal there, the distance along the query, and the collider.</summary>
	public struct RaycastHit
	{
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;
		Collider m_Collider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
			m_Collider = collider;
		}

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	/// <summary>
	/// Plain physics: queries against enabled colliders on active objects (triggers included, as in Unity 4), trigger
	/// messages checked once a frame after FixedUpdate, and a simple step for non-kinematic rigid bodies.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly int[] ignoredLayers = new int[32];
		static Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		/// <summary>The acceleration of rigid bodies that use gravity (and of the characters that read it).</summary>
		public static Vector3 gravity { get; set; } = defaultGravity;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.afterFixedUpdate += Step;
			Engine.onReset += Clear;
		}

		static void Clear()
		{
			colliders.Clear();
			bodies.Clear();
			touching.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			gravity = defaultGravity;
		}

		internal static void Register(Collider c)
		{
			colliders.Add(c);
		}

		internal static void Register(Rigidbody b)
		{
			bodies.Add(b);
		}

		// ---------------- queries ----------------

		/// <summary>The nearest collider on the layers of layerMask that the ray enters within distance; rays starting inside a collider do not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude < 1e-12f || distance < 0f)
				return false;
			Vector3 dir = direction.normalized;
			bool found = false;
			float best = float.PositiveInfinity;
			foreach (Collider c in Live(layerMask))
			{
				float t;
				Vector3 n;
				if (c.WorldShape().Raycast(origin, dir, distance, out t, out n) && t < best)
				{
					best = t;
					hitInfo = new RaycastHit(origin + dir * t, n, t, c);
					found = true;
				}
			}
			return found;
		}

		/// <summary>A raycast from start to end.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 line = end - start;
			return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
		}

		/// <summary>The nearest collider that a sphere of radius touches moving along the ray; colliders it overlaps at the start are left out.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude < 1e-12f || distance < 0f)
				return false;
			Vector3 dir = direction.normalized;
			bool found = false;
			float best = float.PositiveInfinity;
			foreach (Collider c in Live(layerMask))
			{
				float t;
				Vector3 n;
				if (c.WorldShape().SphereCast(origin, radius, dir, distance, out t, out n) && t < best)
				{
					best = t;
					hitInfo = new RaycastHit(origin + dir * t - n * radius, n, t, c);
					found = true;
				}
			}
			return found;
		}

		/// <summary>Every collider on the layers of layerMask that touches or lies inside the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			Shape sphere = Shape.Capsule(position, position, radius);
			return Live(layerMask).Where(c => sphere.Overlaps(c.WorldShape())).ToArray();
		}

		/// <summary>The project's layer collision matrix: colliders on these layers neither block each other nor send trigger messages.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
				throw new ArgumentException("Layer numbers must be between 0 and 31.");
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
				throw new ArgumentException("Layer numbers must be between 0 and 31.");
			return (ignoredLayers[layer1] & (1 << layer2)) != 0;
		}

		static bool LayersMeet(Collider a, Collider b)
		{
			return (ignoredLayers[a.gameObject.layer & 31] & (1 << (b.gameObject.layer & 31))) == 0;
		}

		/// <summary>Enabled colliders on active objects whose layer is in mask, in creation order.</summary>
		static List<Collider> Live(int layerMask)
		{
			colliders.RemoveAll(c => c.destroyed);
			return colliders.Where(c => c.live && (layerMask & (1 << (c.gameObject.layer & 31))) != 0).ToList();
		}

		/// <summary>The non-trigger shapes a character controller stops against within area (not its own hierarchy).</summary>
		internal static List<Shape> Blockers(CharacterController controller, Bounds area)
		{
			var result = new List<Shape>();
			foreach (Collider c in Live(AllLayers))
			{
				if (c.isTrigger || c == controller || c.transform.IsChildOf(controller.transform) || !LayersMeet(c, controller))
					continue;
				Shape s = c.WorldShape();
				if (s.bounds.Intersects(area))
					result.Add(s);
			}
			return result;
		}

		// ---------------- the physics step ----------------

		static void Step()
		{
			MoveBodies();
			UpdateTriggers();
		}

		/// <summary>Non-kinematic bodies: velocity from forces and gravity, then position, then out of the static colliders they sank into.</summary>
		static void MoveBodies()
		{
			bodies.RemoveAll(b => b.destroyed);
			float dt = Time.deltaTime;
			var moving = bodies.Where(b => b.gameObject.activeInHierarchy && !b.isKinematic).ToList();
			foreach (Rigidbody b in bodies.Where(b => b.isKinematic))
				b.pendingForce = b.pendingImpulse = Vector3.zero;
			if (moving.Count == 0 || dt <= 0f)
				return;
			var targets = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody b in moving)
			{
				b.Accelerate(dt);
				targets[b] = b.transform.position + b.velocity * dt;
			}
			// Parents first, so a body inside another body's hierarchy ends where its own velocity takes it.
			foreach (Rigidbody b in moving.OrderBy(b => Depth(b.transform)))
				b.transform.position = targets[b];

			List<Collider> all = Live(AllLayers);
			var statics = all.Where(c => !c.isTrigger && !(c is CharacterController) && (c.attachedRigidbody == null || c.attachedRigidbody.isKinematic)).ToList();
			foreach (Rigidbody b in moving)
			{
				foreach (Collider own in all.Where(c => !c.isTrigger && c.attachedRigidbody == b))
				{
					foreach (Collider other in statics)
					{
						if (other.transform.root == b.transform.root || !LayersMeet(own, other))
							continue;
						Vector3 n;
						float depth;
						if (!own.WorldShape().Penetration(other.WorldShape(), out n, out depth))
							continue;
						b.transform.position += n * depth;
						float into = Vector3.Dot(b.velocity, n);
						Vector3 v = into < 0f ? b.velocity - n * into : b.velocity;
						if (n.y > 0.5f)
						{
							float keep = Mathf.Clamp01(1f - 5f * dt);
							v = new Vector3(v.x * keep, v.y, v.z * keep);
						}
						b.velocity = v;
					}
				}
			}
		}

		static int Depth(Transform t)
		{
			int depth = 0;
			for (Transform p = t.parentRaw; p != null; p = p.parentRaw)
				depth++;
			return depth;
		}

		/// <summary>
		/// Trigger messages, as in Unity: for a trigger and another collider that overlap, where one of the two has a Rigidbody
		/// (kinematic or not, on it or a parent) or is a CharacterController, OnTriggerEnter on the first frame, OnTriggerStay
		/// on the next ones and OnTriggerExit once they part or either is disabled, deactivated or destroyed. Each message
		/// goes to both colliders' objects, and to the object of a Rigidbody the collider is attached to.
		/// </summary>
		static void UpdateTriggers()
		{
			List<Collider> all = Live(AllLayers);
			var shapes = all.Select(c => c.WorldShape()).ToArray();
			var boxes = shapes.Select(s => s.bounds).ToArray();
			var bodyOf = all.Select(c => c.attachedRigidbody).ToArray();
			// Sweep along x: only pairs whose boxes share an x range are looked at.
			int[] order = Enumerable.Range(0, all.Count).OrderBy(i => boxes[i].min.x).ThenBy(i => i).ToArray();
			var found = new List<(int i, int j)>();
			for (int oi = 0; oi < order.Length; oi++)
			{
				int i = order[oi];
				float maxX = boxes[i].max.x;
				for (int oj = oi + 1; oj < order.Length && boxes[order[oj]].min.x <= maxX; oj++)
				{
					int j = order[oj];
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (bodyOf[i] == null && bodyOf[j] == null && !(a is CharacterController) && !(b is CharacterController))
						continue;
					if ((bodyOf[i] != null && bodyOf[i] == bodyOf[j]) || !LayersMeet(a, b))
						continue;
					if (boxes[i].Intersects(boxes[j]) && shapes[i].Overlaps(shapes[j]))
						found.Add(i < j ? (i, j) : (j, i));
				}
			}
			// Messages go out in the colliders' creation order, whatever their places.
			found.Sort();
			var now = new List<(int, int)>();
			var pairs = new Dictionary<(int, int), (Collider a, Collider b)>();
			foreach (var (i, j) in found)
			{
				Collider a = all[i], b = all[j];
				var key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
				now.Add(key);
				pairs[key] = (a, b);
			}

			var before = touching;
			touching = new Dictionary<(int, int), (Collider, Collider)>();
			foreach (var pair in before)
				if (!pairs.ContainsKey(pair.Key))
					Send("OnTriggerExit", pair.Value.a, pair.Value.b);
			foreach (var key in now)
			{
				var pair = pairs[key];
				if (!pair.a.live || !pair.b.live)
					continue;
				bool stays = before.ContainsKey(key);
				touching[key] = pair;
				Send(stays ? "OnTriggerStay" : "OnTriggerEnter", pair.a, pair.b);
			}
		}

		static void Send(string message, Collider a, Collider b)
		{
			Deliver(message, a, b);
			Deliver(message, b, a);
		}

		static void Deliver(string message, Collider to, Collider other)
		{
			if (to.owner == null || to.owner.destroyed)
				return;
			Engine.Send(to.gameObject, message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
				Engine.Send(body.gameObject, message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
