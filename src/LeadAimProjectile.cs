/*
 * Projectile that fixes its flight direction once when given a target. It aims at the predicted
 * intercept point rather than at the target's current position.
 */
using UnityEngine;

public class LeadAimProjectile : GuidedProjectile
{
	private Vector3 aim;
	private Vector3 dir;

	public override void SetTarget(Transform t)
	{
		base.SetTarget(t);

		if (t == null)
		{
			aim = trans.position + trans.forward;
		}
		else
		{
			// The target's velocity comes from a VelocityMonitor in its parents. Without one, the
			// aim point is one unit straight ahead.
			VelocityMonitor monitor = Hierarchy.GetComponentInParents<VelocityMonitor>(target);
			
			// Lead aim
	        aim = monitor == null
	            ? trans.position + trans.forward
	            : Math.FirstOrderIntercept(trans.position, Vector3.zero, speed, target.position, monitor.velocity);
		}
        dir = (aim - trans.position).normalized;
    }

	protected override Vector3 GetNextPosition()
	{
		// Covers a zero direction, for example before SetTarget has run.
		if (dir.sqrMagnitude < 0.001f)
		{
			dir = trans.forward;
		}
		return trans.position + dir * speed * Time.deltaTime;
	}

    private void OnDrawGizmos()
    {
		Gizmos.DrawSphere(aim, 0.3f);
		Gizmos.DrawLine(aim, aim - dir);
    } 
}
