/*
 * Ties readiness to a Kronos fireball. With no Kronos the sequence is ready at once. Otherwise it
 * waits for Kronos to appear, registers, waits until Spawn supplies the fireball, launches it from
 * here and becomes ready once the fireball reports ready.
 */
using UnityEngine;
using System.Collections;

public class AI_A_SpawnSequence_Makhai : AI_A_SpawnSequence_Fireball
{
    protected override IEnumerator DoSequence()
    {
        if (kronos == null)
        {
            ready = true;
            yield break;
        }

        // Sync with Kronos appearing
        yield return kronos.WaitForAppear();
        kronos.RegisterForSpawn(this);

        while (fireball == null) { yield return null; }

        fireball.Launch(transform.position);

        // Wait until it arrived all the way
        yield return fireball.WaitUntilReady();

        ready = true;
    }
}
