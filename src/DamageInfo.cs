/*
 * A value type describing one hit as it passes through modifiers and events. The constructor marks
 * it Success, sets effective damage equal to damage, leaves no victim, sets stun time to -1 and
 * zeroes the repulse and impact values.
 */
using UnityEngine;

public struct DamageInfo
{
	public DamageType damageType;

	public DamageResult damageResult;

	public float damage;
	public float effectiveDamage;

	public Combatant damager;
	public Combatant victim;

	public float stunTime;

	public RepulseForce repulseForce;

	public CombatImpactInfo impactInfo;

	public DamageInfo(DamageType damageType, float damage, Combatant damager)
	{
		this.damageType = damageType;

		damageResult = DamageResult.Success;

		this.damage = damage;
		effectiveDamage = damage;
		
		this.damager = damager;
		victim = null;

		stunTime = -1.0f;

		repulseForce = new RepulseForce(0.0f, Vector3.zero);

		impactInfo = new CombatImpactInfo(Vector3.zero, Vector3.zero);
	}

	public bool blocked { get { return damageResult == DamageResult.Blocked; } }

	public DamageInfo Copy()
	{
		// Rebuilds through the constructor, so effectiveDamage is reset to damage rather than
		// copied.
		return new DamageInfo(damageType, damage, damager) {
			damageResult = damageResult,
			victim = victim,
			stunTime = stunTime,
			repulseForce = repulseForce,
			impactInfo = impactInfo
		};
	}
}
