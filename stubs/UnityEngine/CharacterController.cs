// Part of the stand-in for the Unity engine: CharacterController, an upright capsule moved by Move that stops against colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Which sides of the controller touched something during the last Move.</summary>
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	/// <summary>
	/// An upright capsule (height and radius scaled by the transform) that Move slides along non-trigger colliders,
	/// climbing steps up to stepOffset and slopes up to slopeLimit; it keeps a small skin of space around itself.
	/// </summary>
	public class CharacterController : Collider
	{
		/// <summary>The gap the controller keeps from what it stands on or walks against.</summary>
		internal const float skin = 0.08f;
		const float groundProbe = 0.03f;

		Vector3 _center;
		float _radius = 0.5f;
		float _height = 2f;
		float _slopeLimit = 45f;
		float _stepOffset = 0.3f;
		CollisionFlags _flags;
		bool _grounded;
		Vector3 _velocity;
		Vector3 frameMotion;
		int motionFrame = -1;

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

		/// <summary>The steepest slope, in degrees, that the controller walks up.</summary>
		public float slopeLimit
		{
			get { return _slopeLimit; }
			set { _slopeLimit = Mathf.Clamp(value, 0f, 180f); }
		}

		/// <summary>The highest step the controller climbs while grounded.</summary>
		public float stepOffset
		{
			get { return _stepOffset; }
			set { _stepOffset = Math.Max(value, 0f); }
		}

		/// <summary>Touching ground at the end of the last Move.</summary>
		public bool isGrounded
		{
			get { return _grounded; }
		}

		/// <summary>What the last Move reported.</summary>
		public CollisionFlags collisionFlags
		{
			get { return _flags; }
		}

		/// <summary>The distance actually moved during the current frame's Moves, per second.</summary>
		public Vector3 velocity
		{
			get { return _velocity; }
		}

		internal override Shape WorldShape()
		{
			Transform t = transform;
			Vector3 s = Shape.Abs(t.lossyScale);
			float r = _radius * Math.Max(s.x, s.z);
			float halfLine = Math.Max(_height * s.y * 0.5f - r, 0f);
			Vector3 c = t.TransformPoint(_center);
			return Shape.Capsule(c - Vector3.up * halfLine, c + Vector3.up * halfLine, r);
		}

		/// <summary>Moves by motion, stopping and sliding against non-trigger colliders; returns where it touched.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (destroyed || !enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Transform t = transform;
			Vector3 start = t.position;
			Shape shape = WorldShape().Grown(skin);
			Bounds area = shape.bounds;
			float margin = motion.magnitude + _stepOffset + groundProbe + 0.1f;
			area.extents += new Vector3(margin, margin, margin);
			List<Shape> blockers = Physics.Blockers(this, area);

			var walker = new Walker { shape = shape, start = start, blockers = blockers, minUp = Mathf.Cos(_slopeLimit * Mathf.Deg2Rad) };
			bool grounded = _grounded;
			float stepLength = Math.Max(shape.radius * 0.5f, 0.02f);
			int steps = Mathf.Clamp(Mathf.CeilToInt(motion.magnitude / stepLength), 1, 200);
			Vector3 step = motion / steps;
			Vector3 pos = start;
			CollisionFlags flags = CollisionFlags.None;
			for (int i = 0; i < steps; i++)
			{
				Vector3 target = pos + step;
				CollisionFlags f = walker.Resolve(ref target);
				if ((f & CollisionFlags.Sides) != 0 && grounded && _stepOffset > 0f)
					f = walker.Climb(pos, step, _stepOffset, ref target, f);
				flags |= f;
				grounded |= (f & CollisionFlags.Below) != 0;
				pos = target;
			}
			if ((flags & CollisionFlags.Below) == 0 && motion.y <= 0f && walker.Touching(pos, groundProbe))
				flags |= CollisionFlags.Below;
			t.position = pos;

			_flags = flags;
			_grounded = (flags & CollisionFlags.Below) != 0;
			if (motionFrame != Time.frameCount)
			{
				motionFrame = Time.frameCount;
				frameMotion = Vector3.zero;
			}
			frameMotion += pos - start;
			_velocity = Time.deltaTime > 0f ? frameMotion / Time.deltaTime : Vector3.zero;
			return flags;
		}

		/// <summary>The controller's capsule pushed out of the blockers, one small step at a time.</summary>
		struct Walker
		{
			public Shape shape;
			public Vector3 start;
			public List<Shape> blockers;
			public float minUp;

			/// <summary>Pushes pos out of every blocker: walkable ground lifts it straight up, anything else pushes it along the contact normal.</summary>
			public CollisionFlags Resolve(ref Vector3 pos)
			{
				CollisionFlags flags = CollisionFlags.None;
				for (int iteration = 0; iteration < 8; iteration++)
				{
					Shape s = shape.Moved(pos - start);
					float deepest = 0f;
					Vector3 normal = Vector3.zero;
					foreach (Shape b in blockers)
					{
						Vector3 n;
						float depth;
						if (s.Penetration(b, out n, out depth) && depth > deepest)
						{
							deepest = depth;
							normal = n;
						}
					}
					if (deepest <= 1e-6f)
						break;
					if (normal.y > 0.1f)
						flags |= CollisionFlags.Below;
					else if (normal.y < -0.1f)
						flags |= CollisionFlags.Above;
					else
						flags |= CollisionFlags.Sides;
					if (normal.y >= minUp && normal.y > 0.1f)
						pos.y += deepest / normal.y + 1e-5f;
					else
						pos += normal * (deepest + 1e-5f);
				}
				return flags;
			}

			/// <summary>Moves pos by delta in short steps, resolving after each.</summary>
			public CollisionFlags Slide(ref Vector3 pos, Vector3 delta)
			{
				int steps = Mathf.Clamp(Mathf.CeilToInt(delta.magnitude / Math.Max(shape.radius * 0.5f, 0.02f)), 1, 200);
				CollisionFlags flags = CollisionFlags.None;
				for (int i = 0; i < steps; i++)
				{
					pos += delta / steps;
					flags |= Resolve(ref pos);
				}
				return flags;
			}

			/// <summary>Tries the step again lifted by stepOffset and set back down; keeps it when it got further and landed.</summary>
			public CollisionFlags Climb(Vector3 from, Vector3 step, float stepOffset, ref Vector3 target, CollisionFlags blocked)
			{
				Vector3 flat = new Vector3(step.x, 0f, step.z);
				if (flat.sqrMagnitude < 1e-10f)
					return blocked;
				Vector3 pos = from;
				Slide(ref pos, Vector3.up * stepOffset);
				float lifted = pos.y - from.y;
				Slide(ref pos, flat);
				CollisionFlags landed = Slide(ref pos, Vector3.down * (lifted - Math.Min(step.y, 0f)));
				Vector3 dir = flat.normalized;
				float gained = Vector3.Dot(pos - from, dir), before = Vector3.Dot(target - from, dir);
				if ((landed & CollisionFlags.Below) == 0 || gained <= before + 1e-4f || pos.y - from.y > stepOffset + 1e-3f)
					return blocked;
				target = pos;
				return landed;
			}

			/// <summary>True when a blocker below is within gap of the capsule.</summary>
			public bool Touching(Vector3 pos, float gap)
			{
				Shape s = shape.Moved(pos - start).Grown(gap);
				foreach (Shape b in blockers)
				{
					Vector3 n;
					float depth;
					if (s.Penetration(b, out n, out depth) && n.y > 0.1f)
						return true;
				}
				return false;
			}
		}
	}
}
