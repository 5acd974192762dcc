/*
 * Switches particle effects on and off for parts of the boss's body and keeps some effects
 * attached to bones. Each public method sets the emit flag on all ParticleEmitters under one
 * effect object. The follow methods start a coroutine that copies a bone's position and rotation
 * onto the effect every frame.
 */
using UnityEngine;
using System.Collections;

public class KronosEffects : MonoBehaviour {
	
	public GameObject rightHandImpact;
	public GameObject leftHandImpact;
	
	public GameObject lavaRightHandRise;
	public GameObject laveBodyRise;
	
	public GameObject lavaChest;
	public GameObject lavaArm;
	public GameObject lavaSpray;
	public GameObject fireBreath;
	
	public Transform chestBone;
	public Transform armBone;
	public Transform head;
	
	public void DoBreath () {
		SwitchEmitVal(fireBreath, true);
		// StopBreath only ends emission; the head-following coroutine started here keeps running.
		StartCoroutine(FollowBone(fireBreath, head));
	}
	
	public void StopBreath () {
		SwitchEmitVal(fireBreath, false);
	}
	
	public void RightHandImpact () {
		SwitchEmitVal(rightHandImpact, true);
	}
	
	public void LeftHandImpact () {
		SwitchEmitVal(leftHandImpact, true);
	}
	
	public void LavaRightHandRise () {
		SwitchEmitVal(lavaRightHandRise, true);
	}
	
	public void SetArmOn () {
		SwitchEmitVal(lavaArm,  true);
	}
	
	public void SetArmOff () {
		SwitchEmitVal(lavaArm, false);
	}
	
	public void ChestFollow () {
		// StartCoroutine runs the first loop pass immediately, so the effect is already on the
		// bone when emission turns on.
		StartCoroutine(FollowBone(lavaChest, chestBone));
		SwitchEmitVal(lavaChest, true);	
	}
	
	public void SetSprayOn () {
		SwitchEmitVal(lavaSpray, true);
	}
	
	public void ArmFollow () {
		// This only moves the arm effect; its emission is switched separately by SetArmOn and
		// SetArmOff.
		StartCoroutine(FollowBone(lavaArm, armBone));
	}
	
	public void LavaBodyRise () {
		SwitchEmitVal(laveBodyRise,  true);
	}
	
	private IEnumerator FollowBone (GameObject effect, Transform bone) {
		Transform trans = effect.transform;
		// There is no exit condition: the loop ends only when the coroutine is stopped or this
		// object is disabled or destroyed.
		while (true) {
			trans.position = bone.position;
			trans.rotation = bone.rotation;
			yield return null;
		}
	}
	
	private void SwitchEmitVal (GameObject effectOb, bool val) {
		// GetComponentsInChildren includes emitters on the object itself and its active children,
		// but not inactive ones.
		ParticleEmitter[] emitters = effectOb.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters) {
			emitter.emit = val;
		}
	}
	
	private void SetEmitterVal (GameObject effectOb, float min, float max) {
		ParticleEmitter[] emitters = effectOb.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters) {
			emitter.minEmission = min;
			emitter.maxEmission = max;
		}
	}
}
