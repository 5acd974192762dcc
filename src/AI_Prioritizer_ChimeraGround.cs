/*
 * Chooses the ground chimera's behaviour from ordered IsValid checks and returns the first that
 * passes. Instincts run spawn wait, death, then hit, and fall back to the base class's choice.
 * Normal behaviours prefer reaching and using firing range over melee, with idleBehaviour as the
 * default. A CompleteLevel event sets the override to endGameBehaviour, and any other event clears
 * it.
 */
using UnityEngine;

public class AI_Prioritizer_ChimeraGround : AI_BehaviourPrioritizer {
	
	public AI_Behaviour endGameBehaviour;
	
	public AI_B_Instinct_TEST_Dead getDead;
	public AI_B_Instinct_TEST_GetHit getHit;
	
	public AI_B_WaitForSpawnSequence waitForSpawnSequence;
	
	public AI_B_Ranged_FireAtTarget fireAtTarget;
	public AI_B_Ranged_MoveToFiringRange moveToFiringPosition;
	
	public AI_B_Melee_AttackTarget_Chimera attackMeleeTarget;
	public AI_B_Melee_MoveToAttackTarget moveToAttackTarget;
	
	public AI_Behaviour idleBehaviour;
	
	public override void OnGameStateEvent(GameEventType eventType) {
		if( eventType == GameEventType.CompleteLevel ) {
			currentOverrideBehaviour = endGameBehaviour;
		} else {
			currentOverrideBehaviour = null;
		}
	}
	
	protected override AI_Behaviour GetInstinct() {
		if( waitForSpawnSequence.IsValid() ) {
			return waitForSpawnSequence;
		} else if( getDead.IsValid() ) {
			return getDead;
		} else if( getHit.IsValid() ) {
			return getHit;
		}
		
		return base.GetInstinct();
	}
	
	protected override AI_Behaviour GetBehaviour () {
		
		// moveToFiringPosition is checked before fireAtTarget, so whenever both are valid the move
		// wins.
		if( moveToFiringPosition.IsValid() ) {
			return moveToFiringPosition;
		} else if( fireAtTarget.IsValid() ) {
			return fireAtTarget;
		} else if( attackMeleeTarget.IsValid() ) { 
			return attackMeleeTarget;
		} else if( moveToAttackTarget.IsValid() ) {
			return moveToAttackTarget;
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
