/*
 * Tracks the melee positioning component of the brain's current attack target. It releases this
 * entity's melee slot when the target changes or the character dies. The meleePositioning property
 * returns null for a missing or dead target, and it repeats the component lookup only when the
 * target differs from the last one seen.
 */
using UnityEngine;

public class AI_I_MeleeTargeting : AI_Info
{
    public AI_BehaviourPrioritizer brain;
    private Combatant previousAttackTarget;
    private AttackerMeleePositioning _meleePositioning;
    public NavigationEntity navigationEntity;
    public CharacterEvents characterEvents;

    [HideInInspector]
    public AttackerMeleePosition meleePosition;

    public AttackerMeleePositioning meleePositioning
    {
        get
        {
            if(brain.attackTarget == null || brain.attackTarget.gameStatus == CharacterGameStatus.dead)
            {
                return null;
            }

            // The cache is keyed on the target, so the component search runs only when the target
            // changes.
            if(previousAttackTarget != brain.attackTarget)
            {
                _meleePositioning = brain.attackTarget.GetComponentInChildren<AttackerMeleePositioning>();
                previousAttackTarget = brain.attackTarget;
            }
            return _meleePositioning;
        }
    }

    void Start()
    {
        characterEvents.deathEvent.Subscribe(Die);
        characterEvents.targetChangeEvent.Subscribe(OnTargetChanged);
    }

    public void OnTargetChanged(Combatant newTarget)
    {
        // Releases through the positioning stored in meleePosition, that is, the one the slot was
        // taken from, not the new target's.
        if (meleePosition != null)
        {
            meleePosition.meleePositioning.UnregisterAtRange(navigationEntity);
            meleePosition.meleePositioning.GiveUpFreePosition(navigationEntity, meleePosition);
        }
    }

    public void Die(DamageInfo damageInfo)
    {
        if (meleePosition != null)
        {
            meleePosition.meleePositioning.UnregisterAtRange(navigationEntity);
            meleePosition.meleePositioning.GiveUpFreePosition(navigationEntity, meleePosition);
        }
    }
}
