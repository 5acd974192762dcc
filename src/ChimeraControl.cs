using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Takes turns among the flying chimeras for the hover attack; found by the tag "ChimeraControl".
/// At most one chimera holds attack clearance. It keeps it until it reports the attack finished or
/// unregisters; after a random pause between the two switch intervals the clearance passes to a
/// ready (out of view) chimera, another one than the last attacker when there is a choice.
/// </summary>
public class ChimeraControl : MonoBehaviour
{
	public float minAttackerSwitchInterval = 20f;
	public float maxAttackerSwitchInterval = 30f;

	List<Combatant> chimeras = new List<Combatant>();
	List<Combatant> readyChimeras = new List<Combatant>();

	Combatant currentAttacker;
	Combatant lastAttacker;
	Timer switchTimer;

	/// <summary>
	/// The first clearance is also given only after a pause.
	/// </summary>
	void Start()
	{
		StartSwitchPause();
	}

	void Update()
	{
		// A holder destroyed without unregistering gives the clearance back.
		if (!ReferenceEquals(currentAttacker, null) && currentAttacker == null)
		{
			RevokeClearance();
		}

		if (currentAttacker == null && switchTimer.expired)
		{
			GrantClearance();
		}
	}

	public void Register(Combatant chimera)
	{
		if (chimera != null)
		{
			chimeras.AddUnique(chimera);
		}
	}

	/// <summary>
	/// A chimera that leaves while holding the clearance gives it back at once.
	/// </summary>
	public void Unregister(Combatant chimera)
	{
		chimeras.Remove(chimera);
		readyChimeras.Remove(chimera);
		if (currentAttacker != null && chimera == currentAttacker)
		{
			RevokeClearance();
		}
	}

	/// <summary>
	/// Called when the chimera leaves the view; only ready chimeras can be given the clearance.
	/// </summary>
	public void RegisterAsReady(Combatant chimera)
	{
		if (chimera != null)
		{
			readyChimeras.AddUnique(chimera);
		}
	}

	/// <summary>
	/// Called when the chimera comes into view. A holder keeps its clearance, as its own attack
	/// brings it into view.
	/// </summary>
	public void UnregisterAsReady(Combatant chimera)
	{
		readyChimeras.Remove(chimera);
	}

	/// <summary>
	/// The holder's attack is over: the clearance is taken back and the next pause starts.
	/// Ignored for any other chimera.
	/// </summary>
	public void RegisterAsFinished(Combatant chimera)
	{
		if (currentAttacker != null && chimera == currentAttacker)
		{
			RevokeClearance();
		}
	}

	public bool HasAttackClearance(Combatant chimera)
	{
		return currentAttacker != null && chimera == currentAttacker;
	}

	void RevokeClearance()
	{
		lastAttacker = currentAttacker;
		currentAttacker = null;
		StartSwitchPause();
	}

	void StartSwitchPause()
	{
		switchTimer = new Timer(Random.Range(minAttackerSwitchInterval, maxAttackerSwitchInterval));
	}

	/// <summary>
	/// Picks a random registered chimera that is ready; with none ready it is tried again next frame.
	/// </summary>
	void GrantClearance()
	{
		List<Combatant> candidates = new List<Combatant>();
		foreach (Combatant chimera in readyChimeras)
		{
			if (chimera != null && chimeras.Contains(chimera) && chimera != lastAttacker)
			{
				candidates.Add(chimera);
			}
		}

		if (candidates.Count == 0 && lastAttacker != null && readyChimeras.Contains(lastAttacker) && chimeras.Contains(lastAttacker))
		{
			candidates.Add(lastAttacker);
		}

		currentAttacker = Arrays.PickRandom(candidates);
	}
}
