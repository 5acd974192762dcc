using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's list of combatants that can be targeted, found by the tag "CombatantRegistration".
/// Combatants join while their status is active and leave on any other status or on death.
/// </summary>
public class CombatantRegistration : MonoBehaviour
{
	List<Combatant> combatants = new List<Combatant>();

	/// <summary>
	/// Registering a combatant twice keeps one entry.
	/// </summary>
	public void Register(Combatant combatant)
	{
		if (combatant != null)
		{
			combatants.AddUnique(combatant);
		}
	}

	/// <summary>
	/// Does nothing for a combatant that is not registered.
	/// </summary>
	public void Unregister(Combatant combatant)
	{
		combatants.Remove(combatant);
	}

	/// <summary>
	/// A new list of the registered combatants that fight faction: goodGuys face badGuys,
	/// goodGuysInAir face badGuysInAir, and none faces nobody. Destroyed combatants are dropped.
	/// </summary>
	public List<Combatant> GetOpposingForce(CombatFaction faction)
	{
		combatants.RemoveAll(c => c == null);

		List<Combatant> opponents = new List<Combatant>();
		CombatFaction opposing = GetOpposingFaction(faction);
		if (opposing == CombatFaction.none)
		{
			return opponents;
		}

		foreach (Combatant c in combatants)
		{
			if (c.faction == opposing)
			{
				opponents.Add(c);
			}
		}
		return opponents;
	}

	static CombatFaction GetOpposingFaction(CombatFaction faction)
	{
		switch (faction)
		{
			case CombatFaction.goodGuys: return CombatFaction.badGuys;
			case CombatFaction.badGuys: return CombatFaction.goodGuys;
			case CombatFaction.goodGuysInAir: return CombatFaction.badGuysInAir;
			case CombatFaction.badGuysInAir: return CombatFaction.goodGuysInAir;
			default: return CombatFaction.none;
		}
	}
}
