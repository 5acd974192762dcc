using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene-wide form of the melee turn-taking, found by the tag "AICombatControl": a ring of
/// numberOfPositions slots at waitForAttackRange round its own position, handed out one fighter
/// a slot, and of the fighters registered at range only the first may strike.
/// </summary>
public class AICombatControl : MonoBehaviour
{
	public float waitForAttackRange = 2f;
	public int numberOfPositions = 4;

	List<AI_MeleeRangePosition> positions;
	List<NavigationEntity> atRange = new List<NavigationEntity>();

	void Awake()
	{
		positions = new List<AI_MeleeRangePosition>();
		for (int i = 0; i < numberOfPositions; ++i)
		{
			Vector3 offset = Quaternion.Euler(0, i * 360f / numberOfPositions, 0) * Vector3.forward * waitForAttackRange;
			AI_MeleeRangePosition position = AI_MeleeRangePosition.CreateMeleeRangePosition(transform.position + offset);
			position.transform.parent = transform;
			positions.Add(position);
		}
	}

	public bool AttackAllowedFor(NavigationEntity requester)
	{
		return atRange.Count > 0 && atRange[0] == requester;
	}

	/// <summary>
	/// The requester's own slot if it holds one, else a free slot that it now holds; null when none
	/// is free.
	/// </summary>
	public AI_MeleeRangePosition RequestFreePosition(NavigationEntity requester)
	{
		AI_MeleeRangePosition position = positions.Find(p => p.occupant == requester) ?? positions.Find(p => p.available);
		if (position != null)
		{
			position.ClaimPosition(requester);
		}
		return position;
	}

	public void GiveUpFreePosition(AI_MeleeRangePosition position, NavigationEntity requester)
	{
		if (position != null)
		{
			position.FreePosition(requester);
		}
	}

	public void RegisterAtRange(NavigationEntity requester)
	{
		atRange.AddUnique(requester);
	}

	public void UnregisterAtRange(NavigationEntity requester)
	{
		atRange.Remove(requester);
	}
}
