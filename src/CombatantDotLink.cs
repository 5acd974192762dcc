using UnityEngine;

/// <summary>
/// Struct containing combatant and dot product
/// Dot product is the dot between us and the player
/// </summary>
public struct CombatantDotLink
{
	/// <summary>
	/// A plain value pair; copies share the same Combatant reference.
	/// </summary>
	public Combatant combatant;
	public float dotToPlayer;
	
	public CombatantDotLink(Combatant combatant, float dotToPlayer)
	{
		this.combatant = combatant;
		this.dotToPlayer = dotToPlayer;
	}
}
