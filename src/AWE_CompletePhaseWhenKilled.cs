/*
 * Marks the chosen level phase completed when the inherited kill or damage requirement is met.
 */
using UnityEngine;

public class AWE_CompletePhaseWhenKilled : AttackWaveEventPercentKilled
{
    public LevelPhase levelPhaseToComplete;

    public override void OnCompleted()
    {
        levelPhaseToComplete.completed = true;
    }
}
