/*
 * Picks a fire target from the registry and drops it when it leaves range or view. A coroutine
 * waits 5 seconds and then polls every 0.1 seconds until a target is found. It then re-checks that
 * target every frame until it fails, and repeats the cycle. A target qualifies when its flat
 * distance lies between minTargetDistance and maxTargetDistance and the dot product of flat
 * forward with the direction to it exceeds 0.7, roughly 45.6 degrees either side. The nearest
 * qualifying target wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_I_FireTargetFinding : AI_Info
{
    public float minTargetDistance = 10f;
    public float maxTargetDistance = 40f;

    List<FireTarget> allTargets = new List<FireTarget>();
    /// <summary>
    /// Every qualifying candidate from the last search; read only for gizmos.
    /// </summary>
    List<FireTarget> bestTargets = new List<FireTarget>();

    private FireTargetRegistration _registration;
    private Transform _trans;


    public Transform currentTarget { get; private set; }

    FireTargetRegistration registration
    {
        get
        {
            if (_registration == null)
            {
                _registration = Hierarchy.GetComponentWithTag<FireTargetRegistration>();
            }
            return _registration;
        }
    }

    Transform trans
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }

    void Start()
    {
        StartCoroutine("WaitAndAcquireTarget");
    }

    IEnumerator WaitAndAcquireTarget()
    {
        while (true)
        {
            // Each cycle, the first included, starts with a 5-second pause, so a lost target is
            // not replaced for at least that long.
            yield return new WaitForSeconds(5f);
            while (currentTarget == null)
            {
                GetTarget();
                yield return new WaitForSeconds(0.1f);
            }
            while (currentTarget != null)
            {
                EvaluateTarget();
                yield return null;
            }
        }
    }

    void EvaluateTarget()
    {
        Vector3 vToTarget = Math.FlattenY(currentTarget.position - trans.position);

        float minDistance = minTargetDistance * minTargetDistance;
        float maxDistance = maxTargetDistance * maxTargetDistance;
        float dist = vToTarget.sqrMagnitude;

        float dot = Vector3.Dot(Math.FlattenY(trans.forward).normalized, vToTarget.normalized);

        // These bounds are the reverse of GetTarget's: with the defaults a target is dropped when
        // it is under 10 or over 40 units away, or when the dot falls below 0.7. Values exactly on
        // a boundary, which GetTarget rejects, are kept here.
        if (dist > maxDistance || dist < minDistance || dot < 0.7f)
        {
            currentTarget = null;
        }
    }

    void GetTarget()
    {
        allTargets = registration.fireTargets;
        bestTargets = new List<FireTarget>();

        float minDistance = minTargetDistance * minTargetDistance;
        float maxDistance = maxTargetDistance * maxTargetDistance;
        Vector3 fwd = Math.FlattenY(trans.forward).normalized;

        // Starting at maxDistance means only candidates inside the range can become best, and each
        // strictly closer one replaces it.
        float distToBest = maxDistance;
        FireTarget best = null;
        foreach (FireTarget ft in allTargets)
        {
            if (ft == null)
                continue;

            Vector3 vToFt = Math.FlattenY(ft.cachedTransform.position - trans.position);
            // With the defaults, a target 20 units straight ahead has a squared distance of 400,
            // which is between 100 and 1600, and a dot of 1, so it qualifies.
            float distToFt = vToFt.sqrMagnitude;

            float dot = Vector3.Dot(fwd, vToFt.normalized);

            if (distToFt < maxDistance && distToFt > minDistance && dot > 0.7f)
            {
                bestTargets.Add(ft);
                if (distToFt < distToBest)
                {
                    distToBest = distToFt;
                    best = ft;
                }
            }
        }

        // If nothing qualifies, currentTarget stays null and the coroutine tries again 0.1 seconds
        // later.
        if (best != null)
        {
            currentTarget = best.transform;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // The green ring is the outer range and the red ring the inner exclusion zone.
        GizmosUtils.DrawCircleXZ(trans.position, maxTargetDistance);

        Gizmos.color = Color.red;
        GizmosUtils.DrawCircleXZ(trans.position, minTargetDistance);

        foreach (FireTarget ft in bestTargets)
        {
            if (ft == null)
                continue;

            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(ft.cachedTransform.position, 1f);
        }

        if (currentTarget == null)
            return;

        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(currentTarget.position, 1f);
        }
    }
}
