/*
 * Chimera variant that starts the spawn sequence on activation and does nothing on deactivation or
 * per frame.
 */
using UnityEngine;

public class AI_B_WaitForSpawnSequence_Chimera : AI_B_WaitForSpawnSequence
{
    protected override void OnActivate()
    {
        base.OnActivate();
        spawnSequence.StartSequence();
    }

    protected override void OnDeactivate()
    {
    }

    public override void Behave()
    {
    }
}
