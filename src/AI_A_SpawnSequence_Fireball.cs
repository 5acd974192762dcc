/*
 * Extends the spawn sequence with a fireball slot that Spawn fills and a lazily found Kronos
 * component, which subclasses use to sync their entrance.
 */
using UnityEngine;

public class AI_A_SpawnSequence_Fireball : AI_A_SpawnSequence
{
    public GameObject fireballPrefab;

    protected MakhaiFireball fireball;

    public virtual void Spawn(MakhaiFireball fireball)
    {
        this.fireball = fireball;
    }

    private Kronos _kronos;

    protected Kronos kronos
    {
        get { return _kronos ?? (_kronos = Hierarchy.GetComponentWithTag<Kronos>()); }
    }
}
