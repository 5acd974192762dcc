// Part of the stand-in for the Unity engine: Rigidbody, a body that falls with gravity, takes forces and rests on colliders.
using System;

namespace UnityEngine
{
	/// <summary>How a force changes a body's velocity.</summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>
	/// Plain rigid body: unless kinematic it falls with Physics.gravity, takes forces at the next physics step and is pushed
	/// out of static colliders (no rotation, joints or body-to-body collisions). Its colliders (on it or its children) make
	/// trigger messages possible and receive them too.
	/// </summary>
	public class Rigidbody : Component
	{
		Vector3 _velocity;
		float _mass = 1f;
		float _drag;
		bool _useGravity = true;
		bool _isKinematic;
		internal Vector3 pendingForce;
		internal Vector3 pendingImpulse;

		internal Rigidbody()
		{
			Physics.Register(this);
		}

		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; }
		}

		public float mass
		{
			get { return _mass; }
			set { _mass = Math.Max(value, 1e-7f); }
		}

		public float drag
		{
			get { return _drag; }
			set { _drag = Math.Max(value, 0f); }
		}

		public bool useGravity
		{
			get { return _useGravity; }
			set { _useGravity = value; }
		}

		/// <summary>A kinematic body is moved by its transform only; it still takes part in trigger messages.</summary>
		public bool isKinematic
		{
			get { return _isKinematic; }
			set { _isKinematic = value; }
		}

		/// <summary>Pushes the body away from explosionPosition, falling off linearly to nothing at explosionRadius (0: no falloff).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = transform.position;
			float distance = Vector3.Distance(p, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 away = p - (explosionPosition - Vector3.up * upwardsModifier);
			Vector3 dir = away.sqrMagnitude > 1e-12f ? away.normalized : Vector3.up;
			Add(dir * (explosionForce * falloff), mode);
		}

		/// <summary>Adds the force to the body's motion; the plain physics does not turn the body.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			Add(force, mode);
		}

		void Add(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					pendingForce += force;
					break;
				case ForceMode.Acceleration:
					pendingForce += force * _mass;
					break;
				case ForceMode.Impulse:
					pendingImpulse += force;
					break;
				default:
					pendingImpulse += force * _mass;
					break;
			}
		}

		/// <summary>One physics step of velocity: forces, gravity, drag.</summary>
		internal void Accelerate(float dt)
		{
			_velocity += (pendingForce * dt + pendingImpulse) / _mass;
			pendingForce = pendingImpulse = Vector3.zero;
			if (_useGravity)
				_velocity += Physics.gravity * dt;
			_velocity *= Mathf.Clamp01(1f - _drag * dt);
		}
	}
}
