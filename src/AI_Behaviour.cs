/*
 * Abstract base for behaviours that a prioritizer selects. The prioritizer asks IsValid, calls
 * Activate and Deactivate when it switches, and calls Behave each frame. Activate and Deactivate
 * set the isActive flag before the virtual hooks run. The protected properties look up
 * collaborators lazily and cache them: the brain on this object, the navigation entity and
 * combatant among the parents, and travel, focus, pathing and flocking below the combatant.
 */
using UnityEngine;

public abstract class AI_Behaviour : MonoBehaviour
{
    public bool forceGizmos;
    private AI_BehaviourPrioritizer _brain;
    private Transform _trans;
    private NavigationEntity _navigationEntity;
    private Combatant _combatant;
    private AI_A_Travel _travel;
    private AI_A_FocusOn _focus;
    private AI_I_Pathing _pathing;
    private AI_A_Flocking _flocking;
    
    private bool _isActive;
    public abstract bool IsValid();
    public abstract void Behave();

    public void Activate()
    {
        // The flag is set first so that OnActivate overrides already see isActive as true.
        _isActive = true;
        OnActivate();
    }
    public void Deactivate()
    {
        _isActive = false;
        OnDeactivate();
    }

    protected AI_BehaviourPrioritizer brain
    {
        get
        {
            // If the component is absent the cache stays null, and the lookup repeats on every
            // access.
            if (_brain == null)
            {
                _brain = GetComponent<AI_BehaviourPrioritizer>();
            }
            return _brain;
        }
    }

    protected Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    protected NavigationEntity navigationEntity
    {
        get
        {
            if (_navigationEntity == null)
            {
                _navigationEntity = Hierarchy.GetComponentInParents<NavigationEntity>(transform);
            }
            return _navigationEntity;
        }
    }

    protected Combatant combatant
    {
        get
        {
            if (_combatant == null)
            {
                _combatant = Hierarchy.GetComponentInParents<Combatant>(transform);
            }
            return _combatant;
        }
    }

    protected AI_A_Travel travel
    {
        get
        {
            // Requires a Combatant among the parents. Travel, focus, pathing and flocking are all
            // searched beneath it.
            if (_travel == null)
            {
                _travel = combatant.GetComponentInChildren<AI_A_Travel>();
            }
            return _travel;
        }
    }

    protected AI_A_FocusOn focus
    {
        get
        {
            if(_focus == null)
            {
                _focus = combatant.gameObject.GetComponentInChildren<AI_A_FocusOn>();
            }
            return _focus;
        }
    }

    protected AI_I_Pathing pathing
    {
        get
        {
            if (_pathing == null)
            {
                _pathing = combatant.gameObject.GetComponentInChildren<AI_I_Pathing>();
            }
            return _pathing;
        }
    }

    protected AI_A_Flocking flocking
    {
        get
        {
            if (_flocking == null)
            {
                _flocking = combatant.gameObject.GetComponentInChildren<AI_A_Flocking>();
            }
            return _flocking;
        }
    }

    protected bool isActive
    {
        get { return _isActive; }
    }

    protected virtual void OnActivate() { }
    protected virtual void OnDeactivate() { }

    public virtual void DrawGizmos()
    {
    }
    void OnDrawGizmos()
    {
        // Gizmos are drawn only when forceGizmos is set; subclasses draw through DrawGizmos.
        if (forceGizmos)
        {
            DrawGizmos();
        }
    }
}
