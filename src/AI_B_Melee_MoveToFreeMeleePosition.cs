/*
 * Claims a free melee slot from the shared positioning object and walks to it. IsValid requests a
 * slot when none is held. It drops the slot when another entity now occupies it, and gives the
 * slot back when it becomes unreachable. The behaviour stays valid until the character arrives,
 * using the latch. Behave follows the slot's transform and picks where to look by distance to the
 * attack target.
 */
using UnityEngine;

public class AI_B_Melee_MoveToFreeMeleePosition : AI_Behaviour {
	
	public AI_I_MeleeTargeting meleeTargeting;
	
	/// <summary>
	/// The slot is stored on the targeting component, so any behaviour sharing that component sees
	/// the same slot.
	/// </summary>
	private AttackerMeleePosition rangedPosition {
		get { return meleeTargeting.meleePosition; }
		set { meleeTargeting.meleePosition = value; }
	}
	
	private bool _inPosition;
	public float minRange = 1.0f;
	public float maxRange = 2.0f;
	public float focusOnTargetRange = 10.0f;
	
	private bool CloseEnoughToPosition(Vector3 targetPosition) {
		return CloseEnoughToPosition(targetPosition, minRange, maxRange);
	}
	
	private bool CloseEnoughToPosition(Vector3 targetPosition, float minimumRange, float maximumRange) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minSqDist = minimumRange * minimumRange;
		float maxSqDist = maximumRange * maximumRange;
		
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
		
		// meleeTargeting itself must be assigned; only its positioning object may be missing here.
		if (meleeTargeting.meleePositioning == null) return false;
		
		if (rangedPosition == null) {
			
			rangedPosition = meleeTargeting.meleePositioning.RequestFreePosition(navigationEntity);
			
			if (rangedPosition == null) {
				return false;
			}
			
		}
		
		if (rangedPosition != null) {
			// Another entity holds this slot now, so the reference is dropped without handing the
			// slot back.
			if (rangedPosition.occupant != navigationEntity) {
				rangedPosition = null;
				return false;
			}
			
			// An unreachable slot is handed back to its positioning object, and the reference is
			// cleared so the next call requests a new one.
			if (!pathing.IsReachable(rangedPosition.position)) {
				
				rangedPosition.meleePositioning.GiveUpFreePosition(navigationEntity, rangedPosition);
				rangedPosition = null;
				
				return false;
			}
		}
		
		return !CloseEnoughToPosition(rangedPosition.position);
		
	}
	
	/// <summary>
	/// Uses full 3D squared distance, unlike the flat arrival check.
	/// </summary>
	private bool WithinRangedPosition(Vector3 targetPosition, float distance) {
		float difference = (targetPosition - navigationEntity.position).sqrMagnitude;
		
		if (difference < distance * distance) {
			return true;
		}
		
		return false;
	}
	
	public override void Behave() {
		
		if (rangedPosition == null) return;
		
		brain.travelTarget.LockOn(rangedPosition.transform);
		travel.MoveTo(brain.travelTarget);
		
		// Example: a default attack range of 1.5 gives a wait distance of 2.0, compared as 4.0
		// squared.
		float waitDist = meleeTargeting.meleePositioning.defaultAttackRange + 0.5f;
		
		// Inside the wait distance the character registers at range on every tick and faces the
		// target. Inside focusOnTargetRange it only faces the target. Farther away it looks along
		// its path.
		if (WithinRangedPosition(brain.attackTarget.position, waitDist)) {
			
			if (meleeTargeting != null && meleeTargeting.meleePositioning != null) {
				meleeTargeting.meleePositioning.RegisterAtRange(navigationEntity);
			}
			
			focus.LookAt(brain.attackTarget.navigationEntity);
		}
		else if (WithinRangedPosition(brain.attackTarget.position, focusOnTargetRange)) {
			focus.LookAt(brain.attackTarget.navigationEntity);
		}
		else {
			focus.LookAlong(travel.moveDirection);
		}
		
	}
	
	public override void DrawGizmos() {
		if (rangedPosition != null) {
			
			Color cyan = Color.cyan;
			Gizmos.color = new Color(cyan.r, cyan.g, cyan.b, 0.3f);
			Gizmos.DrawLine(navigationEntity.position, rangedPosition.position);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(rangedPosition.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(rangedPosition.position, maxRange);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(rangedPosition.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(rangedPosition.position, maxRange);
			
			if (brain.attackTarget != null) {
				Gizmos.color = Color.white;
				GizmosUtils.DrawCircleXZ(brain.attackTarget.navigationEntity.position, focusOnTargetRange);
			}
		}
	}
}
