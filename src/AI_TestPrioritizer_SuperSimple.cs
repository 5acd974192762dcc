/*
 * Overrides GetBehaviour so that it always returns null, with no candidates checked.
 */
using UnityEngine;

public class AI_TestPrioritizer_SuperSimple : AI_BehaviourPrioritizer {
	public AI_Behaviour idleBehaviour;
	
	protected override AI_Behaviour GetBehaviour () {
		return null;
	}
}
