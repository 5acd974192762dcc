/*
 * Base for behaviour attached to attack waves. Activate subscribes the overridable damage, death
 * and state-change handlers to every monitored wave and then calls OnActivate. Deactivate returns
 * early once completed is set. Otherwise it unsubscribes damage and death but not state changes,
 * sets completed, then calls OnDeactivate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AttackWaveEvent : MonoBehaviour
{
	private bool _activated;
	public bool activated
	{
		get { return _activated; }
		protected set { _activated = value; }
	}
	
	private bool _completed = false;
	public bool completed
	{
		get { return _completed; }
		protected set { _completed = value; }
	}
	
    public List<AttackWave> wavesToMonitor = new List<AttackWave>();

    public void Activate()
    {
        foreach (var wave in wavesToMonitor)
        {
            wave.combatantDeathEvent.Subscribe(OnCombatantDeath);
            wave.combatantDamageEvent.Subscribe(OnCombatantDamaged);
            wave.waveStateChangedEvent.Subscribe(OnWaveStateChanged);
        }

		activated = true;
		OnActivate();
    }

	public virtual void OnActivate()
	{
		
	}
	
    public void Deactivate()
    {
		// Prevent deactivating twice
		if (completed)
			return;
		
        foreach (var wave in wavesToMonitor)
        {
            wave.combatantDamageEvent.Unsubscribe(OnCombatantDamaged);
            wave.combatantDeathEvent.Unsubscribe(OnCombatantDeath);
        }
		
		// Set after unsubscribing but before OnDeactivate, so a Deactivate call made from inside
		// OnDeactivate returns at once.
		completed = true;
		OnDeactivate();
    }

	public virtual void OnDeactivate()
	{
		
	}

    public virtual void OnCombatantDeath(DamageInfo damageInfo)
    {
    }

    public virtual void OnCombatantDamaged(DamageInfo damageInfo)
    {
    }

    public virtual void OnWaveStateChanged(AttackWave.AttackWaveState newState)
    {
    }
}
