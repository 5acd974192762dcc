/*
 * Moves a melee character toward its attack target until it is close enough. IsValid stays true
 * while a target exists, the target's polygon is reachable and the character has not yet arrived.
 * Behave locks the travel target onto the attack target's transform, moves there and faces along
 * the path.
 */
using UnityEngine;

public class AI_B_Melee_MoveToAttackTarget : AI_Behaviour {
	public CharacterEvents characterEvents;
	public float minRange = 2.0f;
	public float maxRange = 3.0f;
	
	/// <summary>
	/// Latched flag that persists between calls: it is set once the character is nearer than
	/// minRange and cleared only beyond maxRange.
	/// </summary>
	protected bool _inPosition;
	
	/// <summary>
	/// Hysteresis example with ranges of 2 and 3: reaching 1.9 sets the flag, the flag still holds
	/// at 2.8, and it clears only past 3, so the character does not start and stop at one edge.
	/// </summary>
	protected bool CloseEnoughToPosition(Vector3 targetPosition) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minSqDist = minRange * minRange;
		float maxSqDist = maxRange * maxRange;
		
		if (!_inPosition) {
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
		if (brain.attackTarget == null) return false;
		
		if (!pathing.IsReachable(brain.attackTarget.navigationEntity.currentPolygon)) {
			return false;
		}
		
		return !CloseEnoughToPosition(brain.attackTarget.position);
	}
	
	protected override void OnActivate() {
		// Raises the character's target-attack event with true each time the approach begins.
		characterEvents.targetAttackEvent.Invoke(true);
	}
	
	public override void Behave() {
		
		// The lock is renewed every tick, so travel follows the target's transform as it moves.
		brain.travelTarget.LockOn(brain.attackTarget.transform);
		
		travel.MoveTo(brain.travelTarget);
		
		focus.LookAlong(travel.moveDirection);
		
	}
	
	public override void DrawGizmos() {
		if (brain.attackTarget != null) {
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(brain.attackTarget.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(brain.attackTarget.position, maxRange);
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine(navigationEntity.position, brain.attackTarget.position);
		}
	}
}
