/*
 * When the inherited requirement is met, starts the target phase unless it is already running; the
 * activation itself still waits out any cutscene.
 */
using UnityEngine;

public class AWE_StartPhaseWhenNumberKilled : AttackWaveEventPercentKilled
{
    public LevelPhase levelPhaseToStart;

    public override void OnCompleted()
    {
		if (levelPhaseToStart.running == false)
		{
            levelPhaseToStart.ActivatePhase(this);
		}
    }
}
