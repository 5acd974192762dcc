/*
 * Thrown weapon that moves each frame to GetNextPosition and linecasts the step for hits, spinning
 * and turning as it flies; it removes itself after eight seconds. Hitting the environment stops
 * it. Hitting a combatant of another faction deals damage with knockback and then removes it. It
 * passes through combatants of its own faction.
 */
using UnityEngine;

public class Projectile : Weapon
{
	private const float MAX_LIFE = 8.0f;

	public EffectController[] effects;
	public LayerMask linecastMask;
	public float spinRate;
	public AudioAsset hitConfirmationSound;
	public float speed = 3.0f;
	public float dropRate = 0.4f;
	public float pushbackSpeed = 35.0f;
	public float pushbackDuration = 0.1f;
	public AudioAsset[] throwSounds = new AudioAsset[0];

	private float life;

	/// <summary>
	/// Plays one randomly picked throw sound at spawn, if any are set.
	/// </summary>
	protected virtual void Start()
	{
		if (throwSounds.Length > 0)
		{
			AudioAsset sound = Arrays.PickRandom(throwSounds);
			AudioPlayer.Blast(sound, trans.position);
		}
	}

	private void Update()
	{
		trans.position = TestHit(GetNextPosition());
		// This RotateAround overload takes radians, so spinRate and dropRate are in degrees per
		// second. The second turn is about the horizontal axis perpendicular to forward.
		trans.RotateAround(trans.forward, spinRate * Mathf.Deg2Rad * Time.deltaTime);
		trans.RotateAround(Vector3.Cross(Vector3.up, trans.forward), dropRate * Mathf.Deg2Rad * Time.deltaTime);

		life += Time.deltaTime;
		if (life > MAX_LIFE)
		{
			Remove();
		}
	}

	protected virtual Vector3 GetNextPosition()
	{
		return trans.position + trans.forward * speed * Time.deltaTime;
	}

	/// <summary>
	/// Returns the position to use this frame: the hit point when the projectile stops, otherwise
	/// the requested position.
	/// </summary>
	private Vector3 TestHit(Vector3 newPosition)
	{
		RaycastHit hit;
		if (Physics.Linecast(trans.position, newPosition, out hit, linecastMask.value))
		{
			Combatant hitCombatant = Hierarchy.GetComponentInParents<Combatant>(hit.collider.transform);
			if (hitCombatant == null)
			{
				// Hit the environment
				newPosition = hit.point;
				Remove();
			}
			else if (hitCombatant.faction != combatant.faction)
			{
				newPosition = hit.point;
				Vector3 direction = (newPosition - trans.position).normalized;
				CombatImpactInfo impactInfo = new CombatImpactInfo(hit.point, direction);
				DealDamage(hit.collider, impactInfo);
				Remove();
			}
		}

		return newPosition;
	}

	private void DealDamage(Collider c, CombatImpactInfo impactInfo)
	{
		CombatDamageCollider damageCollider = c.GetComponent<CombatDamageCollider>();
		if (damageCollider != null)
		{
			DamageInfo info = damageInfo;
			info.stunTime = pushbackDuration;
			info.impactInfo = impactInfo;

			// Knockback is horizontal, from the projectile toward the collider. A collider 2 units
			// along +x with pushbackSpeed 35 gives (35,0,0), applied for pushbackDuration.
			Vector3 push = (damageCollider.transform.position - trans.position).FlattenY().normalized * pushbackSpeed;
			info.repulseForce = new RepulseForce(pushbackDuration, push);

			damageCollider.GetHit(info);

			if (hitConfirmationSound != null)
			{
				AudioPlayer.Blast(hitConfirmationSound, trans.position);
			}
		}
		else if (Extensions.DebugMe(this))
		{
			Debug.Log("No CombatDamageCollider found!!!", c);
		}
	}

	private void Remove()
	{
		Hierarchy.SafeDestroy(this.gameObject);
	}
}
