/*
 * Fires at the brain's attack target for a fixed time once the cooldown allows it and the body is
 * near the stored firing point. IsValid keeps the behaviour selected while a firing run is in
 * progress, then reports the end of the run once so the cooldown restarts. OnActivate starts the
 * timed coroutine and aims at the target's torso. OnDeactivate resets the edge flags, stops the
 * coroutine and the weapon, and restarts the cooldown. The position check reads
 * findFiringPosition.firingPosition, which FindFiringPosition sets.
 */
using UnityEngine;
using System.Collections;

public class AI_B_Ranged_FireAtTarget : AI_Behaviour
{
    public AI_I_ChimeraFiringPermission firePermission;
    public AI_I_FindFiringPosition findFiringPosition;
    public AI_A_FireAtTargetFlying fireAtTarget;

    /// <summary>
    /// Latched result of inPosition. It turns on inside minRange and turns off only beyond
    /// maxRange, so the answer does not flicker at a single boundary.
    /// </summary>
    private bool _closeEnough;

    public float minRange = 2f;
    public float maxRange = 3f;
    public float fireDuration = 2f;

    /// <summary>
    /// Holds the value last read through firing, so the first read after a run ends can be
    /// detected.
    /// </summary>
    bool wasFiring;
    bool stoppedFiring;
    private bool _firing;

    bool inPosition
    {
        get
        {
            if (brain.attackTarget == null)
                return true;

            Vector3 tPosition = Math.FlattenY(trans.position);
            Vector3 firePosition = Math.FlattenY(findFiringPosition.firingPosition);

            float distance = Vector3.SqrMagnitude(tPosition - firePosition);
            float minDistance = minRange * minRange;
            float maxDistance = maxRange * maxRange;

            // With the defaults, the squared distance must fall below 4 (2 units) to become true
            // and rise above 9 (3 units) to become false. Between 2 and 3 units the previous
            // answer holds.
            if (!_closeEnough)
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


    bool firing
    {
        get
        {
            bool f = _firing;
            // A change from true to false sets stoppedFiring, which stays set until OnDeactivate
            // clears it.
            if (wasFiring && !f)
            {
                stoppedFiring = true;
            }
            wasFiring = f;
            return f;
        }
    }

    IEnumerator StartFiring()
    {
        _firing = true;
        Timer timer = new Timer(fireDuration);
        // Yields one frame at a time for as long as the timer evaluates true, then clears _firing.
        while (timer)
            yield return null;

        StopFiring();
    }

    void StopFiring()
    {
        _firing = false;
    }

    public override bool IsValid()
    {
        if (brain.attackTarget == null)
            return false;

        // A run in progress keeps the behaviour valid whatever the cooldown or position.
        if (firing)
            return true;

        // The run has just ended. Restart the cooldown and report invalid so the prioritizer
        // switches away.
        if (stoppedFiring)
        {
            firePermission.OnStopFire();
            return false;
        }

        if (!firePermission.isAllowedToFire)
            return false;

        if (!inPosition)
            return false;

        return true;
    }

    protected override void OnActivate()
    {
        // Starting the coroutine by name lets OnDeactivate stop it by the same name.
        StartCoroutine("StartFiring");
        
        Transform target = brain.attackTarget.limbs.GetLimb("torso");
        if (target == null)
        {
            Debug.Log("WTF??? " + brain.attackTarget, brain.attackTarget.gameObject);
            Debug.Break();
        }

        fireAtTarget.FireAtTarget(target);
    }

    protected override void OnDeactivate()
    {
        stoppedFiring = false;
        wasFiring = false;
        StopCoroutine("StartFiring");
        StopFiring();
        fireAtTarget.StopFire();
        firePermission.OnStopFire();
    }

    public override void Behave()
    {
        focus.LookAt(brain.attackTarget.navigationEntity);
    }

    public override void DrawGizmos()
    {
        if (brain.attackTarget != null)
        {
            Gizmos.color = Color.red;
            GizmosUtils.DrawArrowXZ(navigationEntity.position, brain.attackTarget.position - navigationEntity.position);
            Gizmos.DrawLine(navigationEntity.position, brain.attackTarget.position);
        }
    }
}
