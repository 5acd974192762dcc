/*
 * Completes a level phase once no living combatant remains in the monitored waves. The count is
 * rebuilt from the wave lists on activation and after every combatant death. Reaching zero marks
 * the phase completed and deactivates the event.
 */
using UnityEngine;

public class AWE_CompletePhaseWhenAllKilled : AttackWaveEvent
{
    public LevelPhase levelPhaseToComplete;

    private int totalCombatants;

    public override void OnActivate()
    {
        CalculateRemainingCombatants();
    }

    private void CalculateRemainingCombatants()
    {
        totalCombatants = 0;

        foreach (var attackWave in wavesToMonitor)
        {
            foreach (var combatant in attackWave.combatants)
            {
				if (combatant.gameStatus != CharacterGameStatus.dead)
				{
	                totalCombatants ++;
				}
            }
        }
    }

    public override void OnCombatantDeath(DamageInfo damageInfo)
    {
        CalculateRemainingCombatants();

        if (totalCombatants == 0)
        {
            levelPhaseToComplete.completed = true;
            Deactivate();
        }
    }

	/// <summary>
	/// Deactivate runs this, so deactivating from anywhere else also completes the phase; the
	/// completed setter ignores a repeated true.
	/// </summary>
	public override void OnDeactivate ()
	{
		levelPhaseToComplete.completed = true;
	}
}
