/*
 * When its trigger action fires, tells the assigned orb mover to start its move.
 */
using UnityEngine;

public class triggerOrbMove : TriggerAction {
	
	public OrbMove moveScript;
	
    protected override void OnTrigger(Collider c) {
		moveScript.DoMove();
			
    }

}
