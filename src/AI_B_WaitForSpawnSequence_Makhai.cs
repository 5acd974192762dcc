/*
 * Makhai variant that hides the character while its spawn sequence runs. Activation announces
 * invisible status, starts the sequence, and turns off the shadow, flocking, the damage collider
 * and the child renderers. Deactivation restores all of these and announces active status. The
 * validity check matches the base class.
 */
using UnityEngine;

public class AI_B_WaitForSpawnSequence_Makhai : AI_B_WaitForSpawnSequence
{
    private Renderer[] _renderers;
    public CombatDamageCollider damageCollider;
    public PlaneShadowProjector shadowProjector;

    /// <summary>
    /// Collected once, from the combatant's hierarchy, on first use. Renderers added after that are
    /// not toggled.
    /// </summary>
    Renderer[] renderers
    {
        get
        {
            if (_renderers == null)
            {
                _renderers = combatant.gameObject.GetComponentsInChildren<Renderer>();
            }
            return _renderers;
        }
    }
    public override bool IsValid()
    {
        if (!spawnSequence.ready)
            return true;
        return false;
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        characterEvents.statusChangeEvent.Invoke(CharacterGameStatus.invisible);
        spawnSequence.StartSequence();
        shadowProjector.enabled = false;
        flocking.enableFlocking = false;
        damageCollider.enabled = false;
        // Called last, after the events and components are switched off.
        SetRenderers(false);
    }

    protected override void OnDeactivate()
    {
        shadowProjector.enabled = true;
        flocking.enableFlocking = true;
        damageCollider.enabled = true;
        characterEvents.statusChangeEvent.Invoke(CharacterGameStatus.active);
        SetRenderers(true);
    }

    void SetRenderers(bool enable)
    {
        foreach (Renderer r in renderers)
        {
            r.enabled = enable;
        }
    }

    public override void Behave()
    {
    }
}
