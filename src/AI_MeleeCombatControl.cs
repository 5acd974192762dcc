using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the melee positionings (the slot rings round each fighter that can be attacked) per
/// faction, found by the tag "AI_MeleeCombatControl".
/// </summary>
public class AI_MeleeCombatControl : MonoBehaviour
{
	Dictionary<CombatFaction, List<AttackerMeleePositioning>> positionings = new Dictionary<CombatFaction, List<AttackerMeleePositioning>>();

	public void RegisterMeleePositioning(AttackerMeleePositioning positioning, CombatFaction faction)
	{
		if (!positionings.ContainsKey(faction))
		{
			positionings.Add(faction, new List<AttackerMeleePositioning>());
		}
		positionings[faction].AddUnique(positioning);
	}

	/// <summary>
	/// Does nothing for a positioning that is not registered.
	/// </summary>
	public void UnregisterMeleePositioning(AttackerMeleePositioning positioning, CombatFaction faction)
	{
		if (positionings.ContainsKey(faction))
		{
			positionings[faction].Remove(positioning);
		}
	}
}
