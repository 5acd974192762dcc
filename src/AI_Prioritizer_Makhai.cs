/*
 * Adds two checks ahead of the AI_TestPrioritizer_New behaviour order: alwaysIdle forces
 * idleBehaviour, and otherwise a valid waitForSpawn wins.
 */
using UnityEngine;

public class AI_Prioritizer_Makhai : AI_TestPrioritizer_New {
	
	public AI_B_WaitForSpawnSequence_Makhai waitForSpawn;
	
	public bool alwaysIdle = false;
	
	protected override AI_Behaviour GetBehaviour() {
		if( alwaysIdle ) {
			return idleBehaviour;
		} else if( waitForSpawn.IsValid() ) {
			return waitForSpawn;
		} else {
			return base.GetBehaviour();
		}
	}
}
