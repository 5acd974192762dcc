/*
 * Computes a firing point: the target's flattened position pushed out by the given distance along
 * the flattened forward of the tagged action axis. If pathing says the point is unreachable, the
 * travel component's fallback point replaces it. The result is stored in the public firingPosition
 * field as well as returned, so readers of the field see the most recent point.
 */
using UnityEngine;
using System.Collections;

public class AI_I_FindFiringPosition : AI_Info
{
    public CharacterEvents characterEvents;
    public Combatant combatant;
    public AI_BehaviourPrioritizer brain;
    private AI_I_Pathing _pathing;

    AI_I_Pathing pathing
    {
        get
        {
            if (_pathing == null)
            {
                _pathing = GetComponent<AI_I_Pathing>();
            }
            return _pathing;
        }
    }

    private AI_A_Travel _travel;
    AI_A_Travel travel
    {
        get
        {
            if (_travel == null)
            {
                _travel = combatant.gameObject.GetComponentInChildren<AI_A_Travel>();
            }
            return _travel;
        }
    }

    private ActionAxis _actionAxis;
    ActionAxis actionAxis
    {
        get
        {
            if (_actionAxis == null)
                _actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>();
            return _actionAxis;
        }
    }

    public Vector3 firingPosition = Vector3.zero;

    IEnumerator Start()
    {
        characterEvents.statusChangeEvent.Subscribe(OnStatusChanged);
        yield return null;
    }

    public void OnStatusChanged(CharacterGameStatus newStatus)
    {
    }

    public Vector3 FindFiringPosition(Combatant attackTarget, float distance)
    {
        Vector3 actionAxisPos = Math.FlattenY(attackTarget.cachedTransform.position);
        Vector3 direction = Math.FlattenY(actionAxis.forward).normalized;

        // With the target at (10,0,0), a flat forward of (0,0,1) and a distance of 12, the point
        // is (10,0,12).
        Vector3 firingPos = actionAxisPos + direction * distance;

        if (!pathing.IsReachable(firingPos))
        {
            NavigationPolygon testPoly = null;
            // Only the substitute point is kept; the polygon output is discarded.
            firingPos = travel.GetSecondBest(firingPos, out testPoly);
        }

        // The field is overwritten on every call, including when the fallback was used.
        firingPosition = firingPos;
        return firingPosition;
    }
}
