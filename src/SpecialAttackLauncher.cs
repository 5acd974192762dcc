using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A special attack: the LaunchSpecial event of its attack clip puts its special into the level,
/// cast by the character. A LightningRod hangs over this weapon's root (the rod prop in the hand)
/// and is given the conductors on its layer within its attack radius; without any it is not
/// launched. An EarthQuakeDamager spreads from the character's feet.
/// </summary>
public class SpecialAttackLauncher : WeaponDescription
{
	public GameObject specialPrefab;

	public void LaunchSpecial()
	{
		Combatant caster = combat.combatant;
		GameObject special = (GameObject)Instantiate(specialPrefab, caster.position, Quaternion.identity);

		LightningRod rod = special.GetComponent<LightningRod>();
		if (rod != null)
		{
			rod.caster = caster;
			rod.parent = root;
			rod.targetConductors = ConductorsInRange(rod, caster.position);
			if (rod.targetConductors.Count == 0)
			{
				Destroy(special);
			}
		}

		EarthQuakeDamager quake = special.GetComponent<EarthQuakeDamager>();
		if (quake != null)
		{
			quake.caster = caster;
		}
	}

	List<LightningConductor> ConductorsInRange(LightningRod rod, Vector3 center)
	{
		var inRange = new List<LightningConductor>();
		foreach (LightningConductor conductor in FindObjectsOfType(typeof(LightningConductor)))
		{
			bool onLayer = (rod.layer.value & (1 << conductor.gameObject.layer)) != 0;
			if (onLayer && (conductor.cachedTransform.position - center).sqrMagnitude <= rod.attackRadius * rod.attackRadius)
			{
				inRange.Add(conductor);
			}
		}
		return inRange;
	}
}
