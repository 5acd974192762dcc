/*
 * Adds formation rules to the plain approach. When a melee positioning object exists, it can
 * refuse this character permission to attack, which makes the approach invalid. On activation the
 * character is registered with that object as being at range.
 */
using UnityEngine;

public class AI_B_Melee_MoveToAttackTarget_Formation : AI_B_Melee_MoveToAttackTarget {

	public AI_I_MeleeTargeting meleeTargeting;
	
	public override bool IsValid() {
		if (brain.attackTarget == null) return false;
		
		if (!pathing.IsReachable(brain.attackTarget.navigationEntity.currentPolygon)) {
			return false;
		}
		
		// A missing targeting or positioning object skips this permission check instead of
		// blocking the approach.
		if (meleeTargeting != null && meleeTargeting.meleePositioning != null && !meleeTargeting.meleePositioning.AttackAllowedFor(navigationEntity)) {
			return false;
		}
		
		return !CloseEnoughToPosition(brain.attackTarget.position);
	}
	
	protected override void OnActivate() {
		
		if (meleeTargeting != null && meleeTargeting.meleePositioning != null) {
			meleeTargeting.meleePositioning.RegisterAtRange(navigationEntity);
		}
		
		characterEvents.targetAttackEvent.Invoke(true);
	}
}
