/*
 * Chooses the flying chimera's behaviour by checking candidates in a fixed order and returning the
 * first whose IsValid is true. getHit is the only instinct, and there is no override behaviour.
 * Hover attack and moving into view are tried first until a StartPegaMode event clears
 * canHoverAttack; after that, only the two flying-position behaviours and the idle fallback
 * remain.
 */
using UnityEngine;

public class AI_Prioritizer_Chimera : AI_BehaviourPrioritizer {

	public AI_Behaviour getHit;

	public AI_Behaviour attackHovering;
	public AI_Behaviour moveIntoView;
	public AI_Behaviour flyToFlyingPositionFiring;
	public AI_Behaviour flyToFlyingPosition;
	public AI_Behaviour idleBehaviour;
	
	bool canHoverAttack = true;

	public override void OnGameStateEvent(GameEventType eventType) {
		base.OnGameStateEvent(eventType);
		if( eventType == GameEventType.StartPegaMode ) {
			Debug.Log("PegaMode started - Chimera can no longer perform hover attack!");
			canHoverAttack = false;
		}
	}

	protected override AI_Behaviour GetInstinct() {
		if( getHit.IsValid() ) {
			return getHit;
		}
		return null;
	}
	
	protected override AI_Behaviour GetOverrideBehaviour() {
		return null;
	}

	protected override AI_Behaviour GetBehaviour() {	
		
		if( canHoverAttack ) {
			if( attackHovering.IsValid() ) {
				return attackHovering;
			} else if( moveIntoView.IsValid() ) {
				return moveIntoView;
			}
		} 
		
		if( flyToFlyingPositionFiring.IsValid() ) {
			return flyToFlyingPositionFiring; 
		} else if( flyToFlyingPosition.IsValid() ) {
			return flyToFlyingPosition;
		} else {
			return idleBehaviour;
		}
	}
	
	
	void OnDrawGizmosSelected() {
		if( currentBehaviour != null ) {
			currentBehaviour.DrawGizmos();
		}
	}
}
