/*
 * Grows a sphere trigger outward from this object and then removes it, hitting each combatant of
 * another faction with damage, a stun and a flat push away from the centre. Start launches the
 * Expand coroutine, which raises the SphereCollider radius every frame. OnTriggerEnter handles
 * each collider the growing sphere reaches. The caster must be assigned before any trigger enters,
 * because its faction is read on every hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarthQuakeDamager : MonoBehaviour
{
	public float startRadius = 0.1f;
	public float expandSpeed = 10.0f;
	public float expandDuration = 3.0f;
	public float maxRadius = 20.0f;
	public float pushbackSpeed = 15.0f;
	public float pushbackDuration = 0.3f;
	public float damage = 10.0f;
	public DamageType damageType = DamageType.environmental;

	// To prevent multiple instances of a character
	private List<Collider> insiders = new List<Collider>();

	private Combatant _caster;
	public Combatant caster
	{
		get
		{
			return _caster;
		}
		set
		{
			_caster = value;
		}
	}

	private SphereCollider _col;
	private SphereCollider col
	{
		get
		{
			if (_col == null)
			{
				_col = GetComponent<SphereCollider>();
			}

			return _col;
		}
	}

	private DamageInfo damageInfo
	{
		get
		{
			// A new DamageInfo is built on every read, so the repulse force set on one hit never
			// carries into the next. Stun is always 2.5 s.
			return new DamageInfo(damageType, damage, caster) {stunTime = 2.5f};
		}
	}

	public void Start()
	{
		StartCoroutine("Expand");
	}

	private IEnumerator Expand()
	{
		var timer = new Timer(expandDuration);
		// Stops at whichever comes first, the timer no longer testing true or the radius reaching
		// maxRadius. With the defaults, speed 10 reaches radius 20 after about 2 s, before the 3 s
		// duration ends.
		while (timer && col.radius < maxRadius)
		{
			col.radius += expandSpeed * Time.deltaTime;
			yield return null;
		}

		// Once the collider is destroyed no more triggers fire, and the gizmo check finds no
		// collider and draws nothing.
		Destroy(col);
	}

	private void OnTriggerEnter(Collider other)
	{
		// A collider is handled once for the whole quake, even if it leaves and enters again as
		// the sphere grows.
		if (insiders.Contains(other))
		{
			return;
		}
		insiders.Add(other);

		var character = Hierarchy.GetComponentInParents<Combatant>(other.transform);
		if (character != null && character.faction != caster.faction)
		{
			// Inflict damage and force
			var damageCollider = character.GetComponentInChildren<CombatDamageCollider>();

			if (damageCollider != null)
			{
				var damage = damageInfo;
				// The push direction runs from the quake centre to the hit collider, flattened
				// with Math.FlattenY and normalized, so its length comes only from pushbackSpeed.
				var repulseDirection = Math.FlattenY(damageCollider.transform.position - transform.position).normalized;
				var repulseForce = repulseDirection * pushbackSpeed;
				damage.repulseForce = new RepulseForce(pushbackDuration, repulseForce);
				damageCollider.GetHit(damage);
			}
		}
	}

	private struct NavEntityMover
	{
		public NavigationEntity mover;
		public Vector3 force;

		public NavEntityMover(NavigationEntity mover, Vector3 force)
		{
			this.mover = mover;
			this.force = force;
		}
	}

	private void OnDrawGizmos()
	{
		if (col == null) return;

		GizmosUtils.DrawRingXZ(transform.position, col.radius, col.radius + 1f);
	}
}
