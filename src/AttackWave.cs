/*
 * Spawns and tracks one group of enemy combatants. Activation spawns the first batch and starts a
 * per-frame monitor that drops dead or destroyed combatants and tops the group up. It also
 * subscribes to the global damage and death events, re-raising only those whose victim is in this
 * wave's list. Completion stops the monitor, prunes the list, passes survivors to another wave if
 * one is set, and reports the Completed state to subscribers such as wave events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackWave : MonoBehaviour
{
    public enum AttackWaveState
    {
        Activated,
        Deactivated,
        Completed,
        Reset
    }

    public Combatant combatantPrefab;

    public NewSpawnGroup spawnFirstBatchFrom;
    public NewSpawnGroup spawnExtrasFrom;
    public bool spawnOffScreen;

    /// <summary>
    /// Survivors left at Complete are appended to that wave's combatant list.
    /// </summary>
    public AttackWave transferSurvivorsToWave;

    public FlockCreator flock = null;

    public string waveName = "Wave_";

    public int spawnAtStart = 6;
    /// <summary>
    /// The monitor spawns extrasToSpawn more whenever the live count drops below this; e.g. with 3
    /// and 3, a count of 2 becomes 5 in the same check.
    /// </summary>
    public int spawnExtrasWhenLessThan = 3;
    public int extrasToSpawn = 3;

    private List<Combatant> _combatants = new List<Combatant>();
    public List<Combatant> combatants
    {
        get { return _combatants; }
        private set { _combatants = value; }
    }

    private AttackWaveState _waveState = AttackWaveState.Deactivated;
    public AttackWaveState attackWaveState
    {
        get { return _waveState; }
    }

    public EventInfo<DamageInfo> combatantDeathEvent = new EventInfo<DamageInfo>();
    public EventInfo<DamageInfo> combatantDamageEvent = new EventInfo<DamageInfo>();
    public EventInfo<AttackWaveState> waveStateChangedEvent = new EventInfo<AttackWaveState>();

    public void TransferCombatants(List<Combatant> survivorsToTransfer)
    {
        Debug.Log(survivorsToTransfer.Count + " survivors were transferred to this wave!");

        combatants.AddRange(survivorsToTransfer);
    }

    public void Activate()
    {
        SpawnCombatants(spawnAtStart, spawnFirstBatchFrom, false);

        // Start coroutine
        StartCoroutine("MonitorCombatants");
		
		// Subscribe to global events
		GameEvents.damageEvent.Subscribe(OnCombatantDamage);
		GameEvents.deathEvent.Subscribe(OnCombatantDeath);
		
        // Update status
        OnStateChanged(AttackWaveState.Activated);
    }
	

    public void Complete()
    {
        // The coroutine is started and stopped by name because StopCoroutine with a string only
        // stops coroutines started with the string form.
        StopCoroutine("MonitorCombatants");

        CheckCombatantStatus();
        if (transferSurvivorsToWave != null)
            transferSurvivorsToWave.TransferCombatants(new List<Combatant>(combatants));

        OnStateChanged(AttackWaveState.Completed);
    }

    private void RemoveDeadCombatants()
    {
        for (var i = combatants.Count - 1; i >= 0; i--)
        {
            var combatant = combatants[i];
            if (combatant.gameStatus == CharacterGameStatus.dead)
            {
                combatants.RemoveAt(i);
            }
        }
    }

    private void OnStateChanged(AttackWaveState newState)
    {
        // Repeating the current state raises nothing, so subscribers hear only actual changes.
        if (_waveState == newState) return;

        _waveState = newState;

        waveStateChangedEvent.Invoke(_waveState);
    }

    public void OnCombatantDamage(DamageInfo damageInfo)
    {
        var victim = damageInfo.victim;

		if (victim == null)
			return;
		
        if (combatants.Contains(victim))
        {
            combatantDamageEvent.Invoke(damageInfo);
        }
    }

	public void OnCombatantDeath(DamageInfo damageInfo)
    {
        var victim = damageInfo.victim;

		if (victim == null)
			return;

        if (combatants.Contains(victim))
        {
            // Subscribers run before the victim leaves the list, so during the callback it still
            // counts as a member.
            combatantDeathEvent.Invoke(damageInfo);
            combatants.Remove(victim);
        }
    }

    private void SpawnCombatants(int numberToSpawn, NewSpawnGroup spawnFrom, bool spawnOffCamera)
    {
        for (int i = 0; i < numberToSpawn; i++)
        {
            // Get free position
            var freePosition = spawnFrom.GetFreePosition(spawnOffCamera);

            // Spawn enemy
			var combatantInstance = (GameObject)Instantiate(combatantPrefab.gameObject, freePosition.position, freePosition.rotation);
			// The Combatant component may sit on a child of the spawned prefab instance.
			var combatantInstanceComponent = combatantInstance.GetComponentInChildren<Combatant>();
			
            combatants.Add(combatantInstanceComponent);
			
			// Let the flock know something happened!
			if (flock != null)
			{
				flock.AddToFlock(combatantInstance);
			}
        }
    }
	
    IEnumerator MonitorCombatants()
    {
        while (true)
        {
            // Runs every frame until Complete stops it, so the group keeps being topped up for as
            // long as the wave is active.
            CheckCombatantStatus();
			
			// Extras?
			if (combatants.Count < spawnExtrasWhenLessThan)
			{
				// Yep!
                SpawnCombatants(extrasToSpawn, spawnExtrasFrom, spawnOffScreen);
			}
			
            yield return null;
        }
    }

    private void CheckCombatantStatus()
    {
        // Get all dead combatants
        for (int i = _combatants.Count - 1; i >= 0; i--)
        {
            Combatant c = combatants[i];
            // Walks backwards so RemoveAt doesn't shift unvisited entries; the null check also
            // catches combatants whose objects were destroyed, which Unity reports as null.
            if (c == null || c.gameStatus == CharacterGameStatus.dead)
            {
                combatants.RemoveAt(i);
            }
        }
    }
}
