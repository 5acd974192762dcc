/*
 * Holds a melee character at its travel target, facing the attack target, while the tagged combat
 * control has not yet allowed it to attack. Arrival uses the latch: inside minRange the character
 * is in position, and only beyond maxRange is the flag cleared. When out of position and farther
 * from the attack target than the control's wait range, the character unregisters at range and the
 * behaviour becomes invalid. Activation registers it at range.
 */
using UnityEngine;

public class AI_B_Melee_WaitAtRangedPosition : AI_Behaviour {
	
	private AICombatControl _combatControl;
	/// <summary>
	/// Searched for on first use and cached for later accesses.
	/// </summary>
	private AICombatControl combatControl {
		get {
			if (_combatControl == null) {
				_combatControl = Hierarchy.GetComponentWithTag<AICombatControl>();
			}
			
			return _combatControl;
		}
	}
	
	public float minRange = 0.5f;
	public float sweetRange = 1.0f;
	public float maxRange = 2.5f;
	
	private bool _inPosition;
	
	private bool CloseEnoughToPosition(Vector3 targetPosition) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minSqDist = minRange * minRange;
		float maxSqDist = maxRange * maxRange;
		
		if (!_inPosition) {
			// Example with 0.5 and 2.5: the flag sets below 0.5 and holds until the distance
			// passes 2.5.
			if (d < minSqDist) {
				_inPosition = true;
			}
		}
		
		else if (_inPosition && d > maxSqDist) {
			_inPosition = false;
		}
		
		return _inPosition;
	}
	
	public override bool IsValid() {
		if (brain.travelTarget == null) return false;
		
		if (!pathing.IsReachable(brain.travelTarget.currentPolygon)) {
			return false;
		}
		
		// Once the control allows this character to attack, waiting is no longer valid.
		if (combatControl.AttackAllowedFor(navigationEntity)) {
			return false;
		}
		
		bool closeEnough = CloseEnoughToPosition(brain.travelTarget.position);
		
		if (!closeEnough) {
			float minRangeError = combatControl.waitForAttackRange;
			float minSqDist = minRangeError * minRangeError;
			
			// Measured flat to the attack target, not to the travel target.
			float currentSqDist = Math.FlattenY(brain.attackTarget.position - navigationEntity.position).sqrMagnitude;
			
			if (currentSqDist > minSqDist) {
				
				combatControl.UnregisterAtRange(navigationEntity);
				
				return false;
			}
		}
		
		return closeEnough;
	}
	
	protected override void OnActivate() {
		
		combatControl.RegisterAtRange(navigationEntity);
		
	}
	
	public override void Behave() {
		
		if (brain.travelTarget == null) return;
		
		// Only turns toward the target; no movement is issued.
		focus.LookAt(brain.attackTarget.navigationEntity);
		
	}
	
	public override void DrawGizmos() {
		if (brain.travelTarget != null) {
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, maxRange);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(brain.travelTarget.position, maxRange);
		}
	}
}
