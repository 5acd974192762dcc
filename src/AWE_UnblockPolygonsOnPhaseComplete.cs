/*
 * Each time a monitored wave reports Completed, every listed blocker restores its polygon's
 * recorded layers and schedules a navigator update; other states do nothing.
 */
using UnityEngine;

public class AWE_UnblockPolygonsOnPhaseComplete : AttackWaveEvent
{
    public BlockNavMeshPolygon[] polyBlockersToRemove;

    public override void OnWaveStateChanged(AttackWave.AttackWaveState newState)
    {
        if (newState == AttackWave.AttackWaveState.Completed)
        {
            foreach (var polyBlocker in polyBlockersToRemove)
            {
                polyBlocker.Unblock();
            }
        }
    }
}
