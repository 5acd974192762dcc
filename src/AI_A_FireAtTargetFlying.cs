/*
 * Starts and stops a fire attack aimed at a target transform. FireAtTarget tells fireMouth to
 * start, launches UpdateDirection to keep fireMouth pointing at the target each frame, blends the
 * fire animation in over 0.2 s, and plays sounds. StopFire undoes these steps and blends the
 * animation back to zero weight, and attacking reflects whichever of the two was called last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_A_FireAtTargetFlying : AI_Action {
	
	public string fireAnimation = "Air-BreathFire";
	
	public ChimeraFireMouth fireMouth;
	Transform _fireOrigin;
	Transform fireOrigin {
		get {
			if(_fireOrigin == null) {
				_fireOrigin = fireMouth.transform;
			}
			return _fireOrigin;
		}
	}
	
	public GameObject fireProjectilePrefab;
	
	public Animation animation;
	
	AnimationState _fireAnimationState;
	AnimationState fireAnimationState {
		get {
			if(_fireAnimationState == null) {
				_fireAnimationState = animation[fireAnimation];
			}
			return _fireAnimationState;
		}
	}
	
	public CharacterWeaponSounds weaponSounds;
	public CharacterAttackSounds attackSounds;
	
	/// <summary>
	/// Set after the first missing-sounds warning so that the warning is logged once per component.
	/// </summary>
	bool weGetTheMessage = false;
	
	bool _attacking = false;
	public bool attacking {
		get {
			return _attacking;
		}
	}
	
	public ParticleEmitter referenceEmitter;
	
	public void FireAtTarget(Transform fireTarget) {
		
		_attacking = true;
		
		fireMouth.StartFire(fireTarget);
		StartCoroutine("UpdateDirection", fireTarget);
		animation.Blend(fireAnimation,1.0f,0.2f);
		
		if(weaponSounds != null) {
			weaponSounds.PlayWeaponSwoosh();
		}
		else
		{
			if(!weGetTheMessage)
			{
				Debug.LogWarning("No Sounds defined for this guy!",gameObject);
			}
			weGetTheMessage = true;
		}
		
		if(attackSounds != null) {
			attackSounds.PlayAttackSound();
		}
	}
	
	public void StopFire() {
		_attacking = false;
		
		fireMouth.StopFire();
		StopCoroutine("UpdateDirection");
		animation.Blend(fireAnimation,0.0f,0.2f);
	}
	
	/// <summary>
	/// Runs until StopFire stops it by name; a null or destroyed target leaves the last direction
	/// in place.
	/// </summary>
	IEnumerator UpdateDirection(Transform fireTarget) {
		while(true) {
			if(fireTarget != null) {
				// Aims from the mouth's own position, since fireOrigin is fireMouth's transform.
				fireMouth.transform.forward = fireTarget.position - fireOrigin.position;
			}
			yield return null;
		}
	}
	
}
