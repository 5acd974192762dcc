/*
 * Turns the owning combatant's root transform on the horizontal plane, either along a given
 * direction or toward a navigation entity. Each call blends only part of the way, so repeated
 * per-frame calls give a smooth turn.
 */
using UnityEngine;

public class AI_A_FocusOn : AI_Action
{
    private bool _hasFocus;
    public bool hasFocus
    {
        get { return _hasFocus; }
    }

    public NavigationEntity navigationEntity;

    public float rotationSpeed = 12f;

    private Transform _rootTransform;
    private Transform rootTransform
    {
        get
        {
            if (_rootTransform == null)
            {
                // Resolved once from the nearest Combatant among the parents, then cached.
                _rootTransform = Hierarchy.GetComponentInParents<Combatant>(transform).transform;
            }
            return _rootTransform;
        }
    }

    public void LookAlong(Vector3 lookDirection)
    {
        TurnTowards(lookDirection);
    }

    public void LookAt(NavigationEntity lookTarget)
    {
        // Use root position
        Vector3 directionVector = lookTarget.position - rootTransform.position;

        TurnTowards(directionVector);
    }

    private void TurnTowards(Vector3 lookDirection)
    {
        lookDirection = Math.FlattenY(lookDirection);

        // Skips near-zero directions shorter than 0.01 units, such as a target directly above or
        // below.
        if (lookDirection.sqrMagnitude > 0.0001f)
        {
            // At 60 frames a second this covers about 0.2 of the remaining turn each frame.
            rootTransform.forward = Vector3.Slerp(rootTransform.forward, lookDirection, Time.deltaTime * rotationSpeed);
        }
    }
}
