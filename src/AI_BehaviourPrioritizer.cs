/*
 * A brain that picks one behaviour each frame and runs it. The order is the instinct first, then
 * the override, then the subclass's normal choice. It calls Deactivate and Activate only when the
 * pick changes. Start waits a frame, optionally renames the root combatant object, subscribes to
 * death and game-state events, and then starts the loop. The brain also owns the attack target,
 * keeping the target's attacker registration in step, and a lazily created travel target object
 * that is destroyed on death.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class AI_BehaviourPrioritizer : MonoBehaviour
{
    public bool renameMe = true;
    public string prefix = string.Empty;
    public Combatant combatant;
    public Renderer[] renderers;

    protected AI_Behaviour currentBehaviour;
    protected AI_Behaviour currentOverrideBehaviour;
    public CharacterEvents characterEvents;

    private Combatant _attackTarget;
    private AI_TravelTarget _travelTarget;

    IEnumerator Start()
    {
        // The one-frame wait means renaming, the subscriptions and the loop all begin a frame
        // after this component starts.
        yield return null;
        
        if (renameMe)
        {
            // This local shadows the combatant field, so the name is taken from the parent
            // Combatant, not from the inspector reference.
            var combatant = Hierarchy.GetComponentInParents<Combatant>(transform);
            var rootOb = combatant.gameObject;
            rootOb.name = prefix + EnemyNames.GiveName(rootOb);
        }

        characterEvents.deathEvent.Subscribe(Die);
        GameEvents.gameStateEvent.Subscribe(OnGameStateEvent);
        OnInitialized();
        StartCoroutine("Behave");
    }

    public virtual void OnInitialized()
    {
    }

    public virtual void OnGameStateEvent(GameEventType eventType)
    {
    }

    public void Die(DamageInfo damageInfo)
    {
        // This reads through the property, so a target that is already dead reads as null and is
        // not unregistered.
        if(attackTarget != null)
        {
            attackTarget.UnregisterAsAttacker(combatant);
        }
        Hierarchy.SafeDestroy(travelTarget.gameObject);
    }

    public Combatant attackTarget
    {
        get
        {
            // A dead target is cleared when read, so callers see null instead of a dead combatant.
            if(_attackTarget != null && _attackTarget.gameStatus == CharacterGameStatus.dead)
            {
                _attackTarget = null;
            }
            return _attackTarget;
        }
        set
        {
            // Assigning the current target again does nothing, which avoids a second registration
            // and a change event.
            if(value == _attackTarget)
            {
                return;
            }

            // The order is: unregister from the old target, store the new one, register with it,
            // then notify listeners with the new value, which may be null.
            if(_attackTarget != null)
            {
                _attackTarget.UnregisterAsAttacker(combatant);
            }

            _attackTarget = value;
            
            if(_attackTarget != null)
            {
                _attackTarget.RegisterAsAttacker(combatant);
            }
            characterEvents.OnTargetChanged(_attackTarget);
        }
    }

    public AI_TravelTarget travelTarget
    {
        get
        {
            if(_travelTarget == null)
            {
                // Created on first access as a separate root object at this object's position; Die
                // destroys it.
                GameObject travelTargetOb = new GameObject("Travel Target");
                _travelTarget = travelTargetOb.AddComponent<AI_TravelTarget>();
                travelTargetOb.transform.position = transform.position;
            }
            return _travelTarget;
        }
    }

    protected virtual AI_Behaviour GetInstinct()
    {
        return null;
    }

    protected virtual AI_Behaviour GetOverrideBehaviour()
    {
        return currentOverrideBehaviour;
    }

    protected abstract AI_Behaviour GetBehaviour();

    IEnumerator Behave()
    {
        while (true)
        {
            // A null result means no choice, and the next source is asked.
            AI_Behaviour newBehaviour = GetInstinct();
            if (newBehaviour == null)
                newBehaviour = GetOverrideBehaviour();
            if (newBehaviour == null)
                newBehaviour = GetBehaviour();
            
            
            // Switching happens only on a change, so a behaviour that is picked again stays active
            // across frames.
            if (newBehaviour != currentBehaviour)
            {
                if (currentBehaviour != null)
                    currentBehaviour.Deactivate();
                newBehaviour.Activate();
                currentBehaviour = newBehaviour;
            }

            if (currentBehaviour != null)
            {
                currentBehaviour.Behave();
            }

            yield return null;
        }
    }
}
