/*
 * A serializable pair of a combatant type and a float modifier that defaults to 1.
 */
using UnityEngine;
using System;

[Serializable()]
public class CombatantTypeToModifier
{
	public CombatantType combatantType;

	public float modifier = 1.0f;
}
