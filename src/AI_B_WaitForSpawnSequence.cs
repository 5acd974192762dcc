/*
 * Stays valid and idle until the spawn sequence reports ready; subclasses start the sequence when
 * they activate.
 */
using UnityEngine;

public class AI_B_WaitForSpawnSequence : AI_Behaviour
{
    public AI_A_SpawnSequence spawnSequence;
    public CharacterEvents characterEvents;

    public override bool IsValid()
    {
        if (!spawnSequence.ready)
            return true;
        return false;
    }

    public override void Behave()
    {
    }
}
