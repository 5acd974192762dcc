/*
 * Moves the body toward a firing point set back from the attack target while firing is allowed and
 * no attack is running. IsValid recomputes the point on every call, 12 units out from the target,
 * and stays valid until the body comes within minRange of it. Behave then travels to the point and
 * faces along the flat direction toward it.
 */
using UnityEngine;
using System;

public class AI_B_Ranged_MoveToFiringRange : AI_Behaviour
{
    public AI_I_ChimeraFiringPermission firePermission;
    public AI_A_FireAtTargetFlying fireAtTarget;
    public AI_I_FindFiringPosition findFiringPosition;

    /// <summary>
    /// Uses the same latch as the firing behaviour: true under minRange, and false again only past
    /// maxRange.
    /// </summary>
    private bool _closeEnough;

    public float minRange = 2f;
    public float maxRange = 3f;


    private Vector3 firingPosition = Vector3.zero;

    bool inPosition
    {
        get
        {
            if (brain.attackTarget == null)
                return true;

            Vector3 tPosition = Math.FlattenY(trans.position);
            Vector3 firePosition = Math.FlattenY(firingPosition);

            float distance = Vector3.SqrMagnitude(tPosition - firePosition);
            float minDistance = minRange * minRange;
            float maxDistance = maxRange * maxRange;

            if(!_closeEnough)
            {
                if (distance < minDistance)
                    _closeEnough = true;
            }
            else if (_closeEnough && distance > maxDistance)
            {
                _closeEnough = false;
            }

            return _closeEnough;
        }
    }

    public override bool IsValid()
    {
        if (brain.attackTarget == null)
            return false;

        if (!firePermission.isAllowedToFire)
            return false;

        if (fireAtTarget.attacking)
        {
            return false; 
        }

        // This call also stores the point in findFiringPosition.firingPosition, which the firing
        // behaviour's position check reads.
        firingPosition = findFiringPosition.FindFiringPosition(brain.attackTarget, 12f);

        // Once the point is reached this behaviour reports invalid, which hands control over.
        if (inPosition)
            return false;

        return true;
    }

    public override void Behave()
    {
        travel.MoveTo(firingPosition);
        focus.LookAlong(Math.FlattenY(firingPosition - trans.position));
    }

    public override void DrawGizmos()
    {
        // Vector3.zero means no point has been computed yet.
        if(firingPosition != Vector3.zero)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawSphere(firingPosition, 1f);
        }

        if(brain.attackTarget != null)
        {
            var col = Color.cyan;
            Gizmos.color = new Color(col.r, col.g, col.b, 0.3f);
            Gizmos.DrawLine(navigationEntity.position, brain.attackTarget.position);
        }
    }
}
