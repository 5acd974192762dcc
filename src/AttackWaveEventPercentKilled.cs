/*
 * Base for wave events that finish after a kill quota. On activation the quota is optionally
 * scaled by the level monitor's multiplier. It is then converted into an equivalent amount of
 * damage using the average health of the monitored waves' prefabs. Depending on the mode, each
 * qualifying death or each qualifying hit counts down. Reaching zero deactivates the event, which
 * calls the subclass's OnCompleted.
 */
using UnityEngine;

public abstract class AttackWaveEventPercentKilled : AttackWaveEvent
{
	public int killsToComplete = 10;
	public bool onlyCountPlayerKills = true;
	public KillRequirementMode killRequirementMode;
	public bool incrementKillsOnXP;
	
	/// <summary>
	/// The quota after scaling; killsRemaining starts at this value and counts down.
	/// </summary>
	public int modifiedKillsToComplete {get; private set;}
	public int killsRemaining {get; private set;} 
	
	protected float _damageRequired;
	public float damageRequired
	{
		get { return _damageRequired; }
	}
	
	protected float _damageRemaining;
	public float damageRemaining
	{
		get { return _damageRemaining; }
	}
	public float progress
	{
		// Both ratios start at 1 on activation and fall toward 0 or below, since they divide what
		// remains by what was required.
		get { return killRequirementMode == KillRequirementMode.CountDamageEquivalent ? damageProgress : killProgress; }
	}
	
	private float damageProgress
	{
		get { return damageRemaining / damageRequired; }
	}
	private float killProgress
	{
		get { return (float)killsRemaining / modifiedKillsToComplete; }
	}
	
	
	private CharacterLevelMonitor _levelMonitor;
	private CharacterLevelMonitor levelMonitor
	{
		get {
			return _levelMonitor ?? (_levelMonitor = Hierarchy.GetComponentWithTag<CharacterLevelMonitor>());
		}
	}

    public override void OnActivate()
    {
		CalculateKillRequirements();
		
		debugger.Register(this);
	}
	
    private void CalculateKillRequirements()
    {
		// Calculate average health of dudes you have to kill
		float totalHealthOfDudes = 0;
        foreach (var attackWave in wavesToMonitor)
        {
			GameObject cPrefab = attackWave.combatantPrefab.gameObject; 
            CharacterStatus cs = cPrefab.GetComponent<CharacterStatus>();
            float health = cs.health;

            totalHealthOfDudes += health;
        }

		// Each monitored wave counts once, whatever its combatant count; e.g. prefab healths 100
		// and 50 give an average of 75.
		var averageHealth = totalHealthOfDudes / wavesToMonitor.Count;
		
		
		modifiedKillsToComplete = killsToComplete;
		
		if (incrementKillsOnXP)
		{
			// Are we high/low level then we increase
			var killMultiplier = levelMonitor.killRequirementMultiplier;
			var origKillsToComplete = killsToComplete;
			
			var newKillsToComplete = origKillsToComplete * killMultiplier;
			
			// E.g. 10 kills with a multiplier of 2 become 20.
			modifiedKillsToComplete = (int)newKillsToComplete;
		}
		
		// Given the total number of kills that have to be scored, calculate the total average hits required for completion
        _damageRemaining = (modifiedKillsToComplete * averageHealth);
		
		// Keep track of max kills required
		_damageRequired = _damageRemaining;
		
        killsRemaining = modifiedKillsToComplete;
    }

    public override void OnCombatantDamaged(DamageInfo damageInfo)
    {		
		// Only count kills
		if (killRequirementMode == KillRequirementMode.CountActualKills)
			return;

		if (activated == false)
			return;

        if (onlyCountPlayerKills)
        {
            // Only damage from a damager carrying the PlayerCharacter tag counts here; deaths are
            // filtered the same way.
            if (damageInfo.damager.tag == "PlayerCharacter")
            {
                _damageRemaining -= damageInfo.effectiveDamage;
            }
        }
        else
        {
            _damageRemaining -= damageInfo.effectiveDamage;
        }

        // Overkill can push the remainder below zero; Deactivate's guard keeps later hits from
        // completing again.
        if (_damageRemaining <= 0)
        {
            Deactivate();
        }
    }
	
	public bool DEBUGME = false;

    public override void OnCombatantDeath(DamageInfo damageInfo)
    {
		// Only count kills?
		if (killRequirementMode == KillRequirementMode.CountDamageEquivalent)
			return;

		if (activated == false)
			return;

        if (onlyCountPlayerKills)
        {
            if (damageInfo.damager.tag == "PlayerCharacter")
            {
                killsRemaining--;
            }
        }
        else
        {
            killsRemaining--;
        }

        if (killsRemaining <= 0)
        {
            Deactivate();
        }
    }

	/// <summary>
	/// Deactivate reaches this once, so OnCompleted runs once and the debugger registration made in
	/// OnActivate is removed.
	/// </summary>
	public override void OnDeactivate ()
	{
		base.OnDeactivate ();
		
		OnCompleted();
		
		debugger.Unregister(this);
	}
	
	WaveEventDebugger _debugger;
	protected WaveEventDebugger debugger
	{
		get {
			return _debugger ?? (_debugger = Hierarchy.GetComponentWithTag<WaveEventDebugger>("Debugging"));
		}
	}

    public abstract void OnCompleted();
}
