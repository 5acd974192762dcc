/*
 * Projectile that homes on an optional target, heading for the target's current position again
 * every frame.
 */
using UnityEngine;

public class GuidedProjectile : Projectile
{
	public Transform target { get; private set; }

	public virtual void SetTarget(Transform t)
	{
		target = t;
	}

	protected override Vector3 GetNextPosition()
	{
		// With no target it falls back to flying along its own forward.
		return target == null ? base.GetNextPosition() : trans.position +  (target.position - trans.position).normalized * speed * Time.deltaTime;
	}
}
