/*
 * Chooses a behaviour for testing. While attackTarget is set, it returns moveToFreeMeleePosition
 * if that is valid; in every other case it logs messages and returns idleBehaviour.
 */
using UnityEngine;

public class AI_TestPrioritizer : AI_BehaviourPrioritizer {
	
	public AI_Behaviour idleBehaviour;
	
	public AI_B_Melee_MoveToRangedPosition moveToRangedPosition;
	public AI_B_Melee_WaitAtRangedPosition waitAtRangedPosition;
	
	public AI_B_Melee_MoveToAttackTarget_Formation moveToMeleeTarget;
	
	public AI_B_Melee_MoveToClosestEdge moveToClosestEdge;
	
	public AI_B_Melee_AdvanceToHangBackRange advanceToHangBackRange;
	public AI_B_Melee_WaitAtHangBackRange waitAtHangBackRange;
	public AI_B_Melee_FallBackToHangBackRange fallBackToHangBackRange;
	
	public AI_B_Melee_TEST_AttackTarget attackMelee;
	
	public AI_B_Melee_MoveToFreeMeleePosition moveToFreeMeleePosition;
	
	protected override AI_Behaviour GetBehaviour () {
		if( attackTarget != null ) {
			
			if( moveToFreeMeleePosition.IsValid() ) {
				return moveToFreeMeleePosition;
			} else {
				// Logged when a target exists but moving to a free melee position is not valid;
				// execution then continues to the idle fallback.
				Debug.Log("Cannot fall back!",this.gameObject);
			}
		}
		
		Debug.Log ("Ik kom er niet uit...");
		return idleBehaviour;
	}
	
	void OnDrawGizmos() {
		if( currentBehaviour != null ) {
			currentBehaviour.DrawGizmos();
		}
	}
}
