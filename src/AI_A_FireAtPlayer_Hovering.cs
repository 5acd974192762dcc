/*
 * Runs a fixed-length fire attack on a navigation entity. StartAttack finds the limb named
 * targetLimbName through the entity's LimbLookup and starts DoAttack, which has fireAtTarget fire
 * at that limb, waits attackDuration seconds, then stops the fire. attacking stays true until the
 * wait ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_A_FireAtPlayer_Hovering : AI_Action {
	
	bool _attacking = false;
	public bool attacking {
		get{ return _attacking; }
	}

	public Animation animation;
	
	public string breatheAnimation = "Air-BreathFire";
	
	public float attackDuration = 3.0f;
	
	public AI_A_FireAtTargetFlying fireAtTarget;

	public string targetLimbName = "torso";
	
	public void StartAttack(NavigationEntity fireTarget) {
		_attacking = true;
		Transform target = fireTarget.GetComponentInChildren<LimbLookup>().GetLimb( targetLimbName );
		StartCoroutine("DoAttack", target);
	}
	
	IEnumerator DoAttack(Transform fireTarget) {
		
		_attacking = true;
		
		fireAtTarget.FireAtTarget( fireTarget );
		
		Timer timer = new Timer(attackDuration);
		while(timer) {
			yield return null;
		}
		
		fireAtTarget.StopFire();
		
		_attacking = false;
	}
}
