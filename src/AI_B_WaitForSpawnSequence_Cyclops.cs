/*
 * Cyclops variant that logs and starts the spawn sequence on activation, and does nothing on
 * deactivation or per frame.
 */
using UnityEngine;

public class AI_B_WaitForSpawnSequence_Cyclops : AI_B_WaitForSpawnSequence
{
    protected override void OnActivate()
    {
        base.OnActivate();
        Debug.Log("Activate SpawnSequence action!!!!");
        spawnSequence.StartSequence();
    }

    protected override void OnDeactivate()
    {
    }

    public override void Behave()
    {
    }
}
