/*
 * Holds a melee character at its claimed slot around the travel target and keeps it facing the
 * attack target. Entering needs a flat distance strictly inside the sweet ring. Staying only needs
 * it strictly between minimumRange and maximumRange. When that check fails and the character is
 * also farther from the attack target than the default attack range, it unregisters at range and
 * becomes invalid. Activation registers with the positioning object and deactivation unregisters.
 */
using UnityEngine;

public class AI_B_Melee_WaitAtFreeMeleePosition : AI_Behaviour {
	
	public AI_I_MeleeTargeting meleeTargeting;
	
	public float minimumRange = 0.5f;
	public float minSweetRange = 1.0f;
	public float maxSweetRange = 1.5f;
	public float maximumRange = 2.5f;
	
	private bool _inPosition;
	
	/// <summary>
	/// Example with the defaults: a distance of 1.2 (squared 1.44, between 1.0 and 2.25) enters.
	/// Once inside, the character stays at 0.6 or 2.4, and drops out at 2.6 (squared 6.76, over
	/// 6.25).
	/// </summary>
	private bool CloseEnoughToPosition(Vector3 targetPosition) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		// These locals hold squared values despite their names.
		float minRange = minimumRange * minimumRange;
		
		float minSqDist = minSweetRange * minSweetRange;
		float maxSqDist = maxSweetRange * maxSweetRange;
		
		float maxRange = maximumRange * maximumRange;
		
		if (!_inPosition) {
			if (d < maxSqDist && d > minSqDist) {
				_inPosition = true;
				return true;
			}
			
			return false;
		}
		
		if (d > minRange && d < maxRange)
		{
			return true;
		}
		
		_inPosition = false;
		return false;
	}
	
	public override bool IsValid() {
		
		if (brain.travelTarget == null) return false;
		
		if (!pathing.IsReachable(brain.travelTarget.currentPolygon)) {
			return false;
		}
		
		if (!meleeTargeting.meleePositioning) return false;
		// Without a slot claimed on the shared targeting component there is nothing to wait at.
		if (meleeTargeting.meleePosition == null) return false;
		
		bool closeEnough = CloseEnoughToPosition(brain.travelTarget.position);
		
		if (!closeEnough) {
			float minRangeError = meleeTargeting.meleePositioning.defaultAttackRange;
			float minSqDist = minRangeError * minRangeError;
			
			// Measured flat to the attack target, not to the slot.
			float currentSqDist = Math.FlattenY(brain.attackTarget.position - navigationEntity.position).sqrMagnitude;
			
			// Out of the slot but still near the target keeps the registration; only being farther
			// away unregisters.
			if (currentSqDist > minSqDist) {
				
				meleeTargeting.meleePositioning.UnregisterAtRange(navigationEntity);
				
				return false;
			}
		}
		
		return closeEnough;
	}
	
	protected override void OnActivate() {
		if (meleeTargeting.meleePositioning != null) {
			meleeTargeting.meleePositioning.RegisterAtRange(navigationEntity);
		}
	}
	
	protected override void OnDeactivate() {
		if (meleeTargeting.meleePositioning != null) {
			meleeTargeting.meleePositioning.UnregisterAtRange(navigationEntity);
		}
	}
	
	public override void Behave() {
		
		if (brain.travelTarget == null) return;
		
		// Only turns the character; this behaviour issues no movement.
		focus.LookAt(brain.attackTarget.navigationEntity);
		
	}
	
	public override void DrawGizmos() {
		if (brain.travelTarget != null) {
			Color cyan = Color.cyan;
			Gizmos.color = new Color(cyan.r, cyan.g, cyan.b, 0.3f);
			if (brain.attackTarget != null) {
				Gizmos.DrawLine(navigationEntity.position, brain.attackTarget.position);
			}
			
			Gizmos.color = Color.red;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, minimumRange);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawRingXZ(brain.travelTarget.position, minSweetRange, maxSweetRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, maximumRange);
		}
	}
}
