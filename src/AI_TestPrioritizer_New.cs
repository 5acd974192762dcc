/*
 * Chooses a melee character's behaviour through ordered IsValid checks and returns the first
 * candidate that passes. Instincts go death, stun, hit, then the base class's choice, and the
 * override comes from the base class. Normal behaviours run from attacking and approaching the
 * target, through free melee positions, to the hang-back range, with idleBehaviour as the
 * fallback. A CompleteLevel event sets the override to endGameBehaviour, and any other event
 * clears it.
 */
using UnityEngine;

public class AI_TestPrioritizer_New : AI_BehaviourPrioritizer {
	
	public AI_Behaviour endGameBehaviour;
	
	public AI_B_Instinct_TEST_Dead getDead;
	public AI_B_Instinct_TEST_GetHit getHit;
	public AI_B_Instinct_GetStunned getStunned;

	public AI_B_Melee_AttackTarget_Makhai attackMeleeTarget;
	public AI_B_Melee_MoveToAttackTarget_Formation moveToAttackTarget;
	
	public AI_B_Melee_MoveToFreeMeleePosition moveToFreeMeleePosition;
	public AI_B_Melee_WaitAtFreeMeleePosition waitAtFreeMeleePosition;
	
	public AI_B_Melee_AdvanceToHangBackRange advanceToHangBackRange;
	public AI_B_Melee_WaitAtHangBackRange waitAtHangBackRange;
	public AI_B_Melee_FallBackToHangBackRange fallBackToHangBackRange;
	
	public AI_Behaviour idleBehaviour;
	
	public override void OnGameStateEvent(GameEventType eventType) {
		if( eventType == GameEventType.CompleteLevel ) {
			currentOverrideBehaviour = endGameBehaviour;
		} else {
			currentOverrideBehaviour = null;
		}
	}
	
	protected override AI_Behaviour GetInstinct() {
		// Death is checked first, so whenever getDead is valid, stun and hit are not considered.
		if( getDead.IsValid() ) {
			return getDead;
		} else if( getStunned.IsValid() ) {
			return getStunned;
		} else if( getHit.IsValid() ) {
			return getHit;
		} else {
			return base.GetInstinct();
		}
	}
	
	protected override AI_Behaviour GetOverrideBehaviour () {
		return base.GetOverrideBehaviour();
	}
	
	protected override AI_Behaviour GetBehaviour() {
		// Attacking is tried before any repositioning, so a valid attack beats every movement
		// behaviour below it.
		if( attackMeleeTarget.IsValid() ) { 
			return attackMeleeTarget;
		} else if( moveToAttackTarget.IsValid() ) {
			return moveToAttackTarget;
		} else if( waitAtFreeMeleePosition.IsValid() ) {
			return waitAtFreeMeleePosition;
		} else if( moveToFreeMeleePosition.IsValid() ) {
			return moveToFreeMeleePosition;
		} else if( waitAtHangBackRange.IsValid() ) {
			return waitAtHangBackRange;
		} else if( advanceToHangBackRange.IsValid() ) {
			return advanceToHangBackRange;
		} else if( fallBackToHangBackRange.IsValid() ) {
			return fallBackToHangBackRange;
		} else {
			return idleBehaviour;
		}
	}

	void OnDrawGizmos() {
		if( currentBehaviour != null ) {
			currentBehaviour.DrawGizmos();
		}
	}
}
