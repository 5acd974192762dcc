/*
 * Steps a melee character back when it stands closer to its attack target than the inner edge of
 * the sweet range, measured on the XZ plane. IsValid takes the distance limits from the ranger's
 * meleeRange. Behave sends the character to a point maximumRange away from the target, on the
 * character's own side, while it keeps facing the target.
 */
using UnityEngine;
public class AI_B_Melee_FallBackToHangBackRange : AI_Behaviour {
	public AI_I_TestMeleeRange ranger;
	public AI_I_MeleeTargeting meleeTargeting;
	
	private Vector3 fallbackPosition = Vector3.zero;
	
	/// <summary>
	/// Compares squared flat distances, so no square root is needed. For example, a minSweetRange
	/// of 1.5 gives a threshold of 2.25, so a squared distance of 2.0 counts as too close.
	/// </summary>
	private bool TooCloseToTarget(Vector3 targetPosition) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minSqDist = ranger.meleeRange.minSweetRange * ranger.meleeRange.minSweetRange;
		
		return d < minSqDist;
	}
	
	public override bool IsValid() {
		// Without a melee positioning object the behaviour stays invalid, even when the character
		// is too close.
		if (meleeTargeting == null || meleeTargeting.meleePositioning == null) return false;

		return TooCloseToTarget(brain.attackTarget.position);
	}
	
	public override void Behave() {
		
		Vector3 toTarget = Math.FlattenY(brain.attackTarget.position - navigationEntity.position).normalized;
		
		// Negating the unit vector toward the target turns it back toward this character, and it
		// is scaled to the outer melee range.
		Vector3 fleeDirection = toTarget * (ranger.meleeRange.maximumRange * -1.0f);
		
		// Example: target at the origin, character at (1,0,0), maximumRange 2.5. Then toTarget is
		// (-1,0,0), fleeDirection is (2.5,0,0) and the fallback point is (2.5,0,0). If both
		// positions coincide, normalized yields zero and the fallback point is the target itself.
		fallbackPosition = brain.attackTarget.position + fleeDirection;
		
		travel.MoveTo(fallbackPosition);
		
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
