/*
 * Chooses the cyclops's behaviour through ordered IsValid checks that return the first candidate
 * passing. Instincts are the spawn wait and death, then whatever the base class picks. The normal
 * order runs from attacking and closing on the target, to waiting at or moving to a free melee
 * position, to holding at, advancing to or falling back to the hang-back range, and ends at
 * idleBehaviour.
 */
using UnityEngine;

public class AI_Prioritizer_Cyclops : AI_BehaviourPrioritizer {
	
	public AI_Behaviour endGameBehaviour;
	
	public AI_B_Instinct_TEST_Dead getDead;

	public AI_B_WaitForSpawnSequence waitForSpawnSequence;
	
	public AI_B_Melee_AttackTarget_Makhai attackMeleeTarget;
	public AI_B_Melee_MoveToAttackTarget_Formation moveToAttackTarget;
	
	public AI_B_Melee_MoveToFreeMeleePosition moveToFreeMeleePosition;
	public AI_B_Melee_WaitAtFreeMeleePosition waitAtFreeMeleePosition;
	
	public AI_B_Melee_AdvanceToHangBackRange advanceToHangBackRange;
	public AI_B_Melee_WaitAtHangBackRange waitAtHangBackRange;
	public AI_B_Melee_FallBackToHangBackRange fallBackToHangBackRange;
	
	public AI_Behaviour idleBehaviour;
	
	/// <summary>
	/// Only CompleteLevel sets the override here; other events leave it unchanged, so nothing in
	/// this method clears endGameBehaviour once it is set.
	/// </summary>
	public override void OnGameStateEvent(GameEventType eventType) {
		if( eventType == GameEventType.CompleteLevel ) {
			currentOverrideBehaviour = endGameBehaviour;
		}
	}
	
	protected override AI_Behaviour GetInstinct() {
		if( waitForSpawnSequence.IsValid() ) {
			return waitForSpawnSequence;
		} else if( getDead.IsValid() ) {
			return getDead;
		} else {
			return base.GetInstinct();
		}
	}
	
	protected override AI_Behaviour GetBehaviour() {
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
