/*
 * Walks a melee character to a waiting slot from a tagged combat control while the character is
 * not yet allowed to attack. IsValid claims a slot when none is held, gives it back when the
 * slot's navigator is off every polygon or on one outside the reachable list, and stays true until
 * arrival. OnActivate also claims a slot, and OnDeactivate returns it only when it has become
 * unreachable. Behave moves to the navigator and faces the target once within the control's wait
 * range plus 0.5.
 */
using UnityEngine;

public class AI_B_Melee_MoveToRangedPosition : AI_Behaviour {
	
	private AICombatControl _combatControl;
	/// <summary>
	/// Searched for on first use and cached; later accesses reuse the found component.
	/// </summary>
	private AICombatControl combatControl {
		get {
			if (_combatControl == null) {
				_combatControl = Hierarchy.GetComponentWithTag<AICombatControl>();
			}
			
			return _combatControl;
		}
	}
	
	private bool _inPosition;
	public float minRange = 1.0f;
	public float maxRange = 2.0f;
	
	private AI_MeleeRangePosition rangedPosition;
	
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
		
		// Characters already cleared to attack need no waiting slot, so the behaviour is invalid
		// for them.
		if (combatControl.AttackAllowedFor(navigationEntity)) {
			return false;
		}
		
		if (rangedPosition == null) {
			rangedPosition = combatControl.RequestFreePosition(navigationEntity);
		}
		
		if (rangedPosition == null) {
			return false;
		}
		
		// A slot off the navigation mesh, or on a polygon pathing cannot reach, is handed back to
		// the combat control and forgotten.
		if (rangedPosition.navigator.currentPolygon == null || !pathing.reachablePolygons.Contains(rangedPosition.navigator.currentPolygon)) {
			
			combatControl.GiveUpFreePosition(rangedPosition, navigationEntity);
			rangedPosition = null;
			
			return false;
		}
		
		return !CloseEnoughToPosition(rangedPosition.navigator.position);
	}
	
	/// <summary>
	/// Example: a waitForAttackRange of 2 gives 2.5, so a squared distance below 6.25 counts as
	/// within.
	/// </summary>
	private bool WithinRangedPosition(Vector3 targetPosition) {
		float difference = (targetPosition - navigationEntity.position).sqrMagnitude;
		
		float waitDist = combatControl.waitForAttackRange + 0.5f;
		
		if (difference < waitDist * waitDist) {
			return true;
		}
		
		return false;
	}
	
	protected override void OnActivate() {
		if (rangedPosition == null) {
			rangedPosition = combatControl.RequestFreePosition(navigationEntity);
		}
	}
	
	protected override void OnDeactivate() {
		// A slot that is still reachable is kept through deactivation and reused on the next
		// activation.
		if (rangedPosition != null && !pathing.IsReachable(rangedPosition.navigator.currentPolygon)) {
			
			combatControl.GiveUpFreePosition(rangedPosition, navigationEntity);
			rangedPosition = null;
			
			Debug.Log("Deactivate - no longer reachable!");
		}
	}
	
	public override void Behave() {
		if (rangedPosition == null) return;
		
		// Moves toward the slot's navigator rather than a fixed point, so travel follows it if it
		// moves.
		travel.MoveTo(rangedPosition.navigator);
		
		if (WithinRangedPosition(brain.attackTarget.position)) {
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
			Gizmos.DrawLine(navigationEntity.position, rangedPosition.navigator.position);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(rangedPosition.navigator.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(rangedPosition.navigator.position, maxRange);
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawCircleXZ(rangedPosition.navigator.position, minRange);
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ(rangedPosition.navigator.position, maxRange);
		}
	}
}
