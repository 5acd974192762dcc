// Part of the stand-in for the Unity engine: colliders (sphere, box, capsule) and the physic material they carry.
using System;

namespace UnityEngine
{
	/// <summary>A shape that raycasts hit and that sends trigger messages; it follows its transform's position, rotation and scale.</summary>
	public class Collider : Component
	{
		bool _enabled = true;

		internal Collider()
		{
			Physics.Register(this);
		}

		/// <summary>A disabled collider is left out of queries, triggers and movement.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>A trigger sends OnTriggerEnter/Stay/Exit instead of blocking.</summary>
		public bool isTrigger { get; set; }

		/// <summary>Carried as data; the plain physics does not use friction or bounce.</summary>
		public PhysicMaterial material { get; set; }

		/// <summary>The world-space box around the shape.</summary>
		public Bounds bounds
		{
			get { return WorldShape().bounds; }
		}

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentRaw)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>Enabled, not destroyed and on an active object.</summary>
		internal bool live
		{
			get { return _enabled && !destroyed && owner != null && owner.activeInHierarchy; }
		}

		internal virtual Shape WorldShape()
		{
			Vector3 p = transform.position;
			return Shape.Capsule(p, p, 0f);
		}

		internal static float MaxAbs(Vector3 v)
		{
			return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
		}
	}

	/// <summary>A sphere around center (local space); the radius grows with the largest scale axis.</summary>
	public class SphereCollider : Collider
	{
		Vector3 _center;
		float _radius = 0.5f;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		internal override Shape WorldShape()
		{
			Vector3 c = transform.TransformPoint(_center);
			return Shape.Capsule(c, c, _radius * MaxAbs(transform.lossyScale));
		}
	}

	/// <summary>A box of size around center, turned with its transform.</summary>
	public class BoxCollider : Collider
	{
		Vector3 _center;
		Vector3 _size = Vector3.one;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		internal override Shape WorldShape()
		{
			Transform t = transform;
			return Shape.Box(t.TransformPoint(_center), t.rotation, Vector3.Scale(_size, t.lossyScale) * 0.5f);
		}
	}

	/// <summary>A capsule along a local axis (direction 0 = X, 1 = Y, 2 = Z); height includes both caps.</summary>
	public class CapsuleCollider : Collider
	{
		Vector3 _center;
		float _radius = 0.5f;
		float _height = 2f;
		int _direction = 1;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		public float height
		{
			get { return _height; }
			set { _height = value; }
		}

		public int direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		internal override Shape WorldShape()
		{
			Transform t = transform;
			Vector3 s = Shape.Abs(t.lossyScale);
			int d = Mathf.Clamp(_direction, 0, 2);
			float across = d == 0 ? Math.Max(s.y, s.z) : d == 1 ? Math.Max(s.x, s.z) : Math.Max(s.x, s.y);
			float r = _radius * across;
			float halfLine = Math.Max(_height * Shape.Get(s, d) * 0.5f - r, 0f);
			Vector3 c = t.TransformPoint(_center);
			Vector3 axis = t.rotation * Shape.Axis(d);
			return Shape.Capsule(c - axis * halfLine, c + axis * halfLine, r);
		}
	}

	/// <summary>Surface settings a collider carries; kept as data only.</summary>
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}
}
