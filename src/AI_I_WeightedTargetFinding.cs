using UnityEngine;

/// <summary>
/// Sets the enemy's attack target (brain.attackTarget) to the best of the registered opposing
/// combatants, checked every retargetInterval seconds. A candidate's weight is its distance on the
/// ground plane plus distancePerThreat for each point of threat other attackers already put on it,
/// so attackers spread over the targets; the lowest weight wins. No candidate clears the target.
/// </summary>
public class AI_I_WeightedTargetFinding : AI_Info
{
	public float retargetInterval = 0.5f;
	public float distancePerThreat = 5f;
	/// <summary>
	/// The current target's weight is lowered by this much, so near-equal candidates do not swap
	/// on every check.
	/// </summary>
	public float switchMargin = 1f;

	Timer retargetTimer;

	Combatant _combatant;
	Combatant combatant
	{
		get
		{
			if (_combatant == null)
			{
				_combatant = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _combatant;
		}
	}

	CombatantRegistration _registration;
	CombatantRegistration registration
	{
		get
		{
			if (_registration == null)
			{
				_registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			}
			return _registration;
		}
	}

	/// <summary>
	/// A dead enemy stops choosing, so it never registers as an attacker again.
	/// </summary>
	void Update()
	{
		if (retargetTimer)
		{
			return;
		}
		retargetTimer = new Timer(retargetInterval);

		if (combatant == null || combatant.brain == null || registration == null ||
			combatant.gameStatus == CharacterGameStatus.dead)
		{
			return;
		}

		combatant.brain.attackTarget = FindTarget(combatant.brain.attackTarget);
	}

	Combatant FindTarget(Combatant currentTarget)
	{
		Vector3 ownPosition = combatant.position;
		TargetCombatantDistance best = new TargetCombatantDistance(null, float.PositiveInfinity);

		foreach (Combatant candidate in registration.GetOpposingForce(combatant.faction))
		{
			if (candidate.gameStatus == CharacterGameStatus.dead)
			{
				continue;
			}

			TargetCombatantDistance weighted = new TargetCombatantDistance(candidate, Math.FlattenY(candidate.position - ownPosition).magnitude);

			// Only the threat of the other attackers counts, so this enemy does not push itself
			// off its own target.
			float threat = candidate.totalThreatReceived;
			if (candidate.attackers.Contains(combatant))
			{
				threat -= combatant.threatLevel;
			}
			weighted.weight += Mathf.Max(0f, threat) * distancePerThreat;

			if (candidate == currentTarget)
			{
				weighted.weight -= switchMargin;
			}

			if (weighted.weight < best.weight)
			{
				best = weighted;
			}
		}
		return best.target;
	}
}
