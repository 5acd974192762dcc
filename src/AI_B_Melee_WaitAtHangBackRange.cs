/*
 * Keeps a melee character still and facing its attack target while it is at hang-back distance,
 * using ranges from the ranger's meleeRange. Entering requires a flat distance strictly inside the
 * sweet ring. Once inside, the latch holds anywhere between minimumRange and maximumRange, so
 * small moves near the ring's edges do not toggle the behaviour.
 */
using UnityEngine;

public class AI_B_Melee_WaitAtHangBackRange : AI_Behaviour {
	public AI_I_TestMeleeRange ranger;
	public AI_I_MeleeTargeting meleeTargeting;
	
	/// <summary>
	/// Set on entering the sweet ring and cleared only when the distance leaves the outer band.
	/// </summary>
	private bool _wasAlreadyInPosition;
	
	private bool WithinRangeOf(Vector3 targetPosition) {
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minRange = ranger.meleeRange.minimumRange * ranger.meleeRange.minimumRange;
		
		float minSqDist = ranger.meleeRange.minSweetRange * ranger.meleeRange.minSweetRange;
		float maxSqDist = ranger.meleeRange.maxSweetRange * ranger.meleeRange.maxSweetRange;
		
		float maxRange = ranger.meleeRange.maximumRange * ranger.meleeRange.maximumRange;
		
		// Example with minimum 0.5, sweet ring 1 to 2, and maximum 3: entry happens at 1.5, and
		// the character then stays in position until it comes nearer than 0.5 or moves past 3.
		if (!_wasAlreadyInPosition) {
			if (d < maxSqDist && d > minSqDist) {
				_wasAlreadyInPosition = true;
				return true;
			}
			
			return false;
		}
		
		if (d > minRange && d < maxRange)
		{
			return true;
		}
		
		_wasAlreadyInPosition = false;
		return false;
	}
	
	public override bool IsValid() {
		if (brain.attackTarget == null) return false;

		return WithinRangeOf(brain.attackTarget.position);
	}
	
	/// <summary>
	/// Only turns toward the target; no movement is issued.
	/// </summary>
	public override void Behave() {
		
		focus.LookAt(brain.attackTarget.navigationEntity);
		
	}
	
	public override void DrawGizmos() {
		if (brain.attackTarget != null) {
			
			Color cyan = Color.cyan;
			Gizmos.color = new Color(cyan.r, cyan.g, cyan.b, 0.3f);
			Gizmos.DrawLine(navigationEntity.position, brain.attackTarget.position);
			
			Gizmos.color = Color.red;
			GizmosUtils.DrawCircleXZ(brain.attackTarget.position, ranger.meleeRange.minimumRange);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawRingXZ(brain.attackTarget.position, ranger.meleeRange.minSweetRange, ranger.meleeRange.maxSweetRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(brain.attackTarget.position, ranger.meleeRange.maximumRange);
		}
	}
}
