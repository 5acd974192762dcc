/*
 * A flame weapon that, while firing, turns its particle emitters on and spawns a fire projectile
 * aimed at the target every fireInterval seconds. Start calls StopFire, which disables the
 * component, so Update only runs between StartFire and StopFire. Each frame, Update scales the
 * lifetimes of the two reference emitters so the flame reaches the target position captured in
 * StartFire. Projectiles report hits back through OnHit, which moves one shared ground impact
 * effect, created on first use, to the hit point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChimeraFireMouth : Weapon
{
	public ParticleEmitter[] emitters;
	private Vector3 targetPosition;

	public ParticleEmitter referenceEmitter;
	public ParticleEmitter referenceEmitter2;

	private float emitterVelocity1 = 10.0f;
	private float emitterVelocity2 = 10.0f;

	public float fireInterval = 0.5f;
	public float projectileSpeed = 30.0f;
	public GameObject fireProjectilePrefab;

	public GameObject impactEffectPrefab;
	private FireGroundImpact _impactEffect;
	FireGroundImpact impactEffect {
		get {
			if(_impactEffect == null) {
				GameObject go = Instantiate(impactEffectPrefab, trans.position, trans.rotation) as GameObject;
				_impactEffect = go.GetComponent<FireGroundImpact>();
			}
			return _impactEffect;
		}
	}

	private Vector3 impactPosition;

	void Start()
	{
		StopFire();

		// Update divides by these measured speeds, so a reference emitter with zero local velocity
		// gives infinite energies.
		emitterVelocity1 = referenceEmitter.localVelocity.magnitude;
		emitterVelocity2 = referenceEmitter2.localVelocity.magnitude;
	}

	public void StartFire(Transform target)
	{
		foreach(ParticleEmitter emitter in emitters) {
			emitter.emit = true;
		}
		enabled = true;

		targetPosition = target.position;

		StopCoroutine("DoFire");
		// Restarting the loop makes the first projectile spawn immediately, even if a previous
		// loop was mid-interval.
		StartCoroutine("DoFire", target);
	}

	IEnumerator DoFire(Transform fireTarget)
	{
		while(true) {
			GameObject go = Instantiate(fireProjectilePrefab, trans.position, trans.rotation) as GameObject;
			FireProjectile proj = go.GetComponent<FireProjectile>();
			proj.damage = damage;
			proj.fireMouth = this;
			
			if(fireTarget != null) {
				Vector3 toTarg = (fireTarget.position - trans.position).normalized;
				proj.Launch(toTarg * projectileSpeed);
			}
			
			yield return new WaitForSeconds(fireInterval);
		}
	}

	public void OnHit(RaycastHit hit, Vector3 velocity)
	{	
		impactPosition = hit.point;
		impactEffect.transform.position = impactPosition;
		impactEffect.transform.forward = Math.FlattenY(velocity);
		impactEffect.StartEmit();
	}

	public void StopFire()
	{
		foreach(ParticleEmitter emitter in emitters) {
			emitter.emit = false;
		}
		enabled = false;
		StopCoroutine("DoFire");
	}

	void Update()
	{
		float mag = (targetPosition - trans.position).magnitude;
		mag = Mathf.Clamp(mag, 0.0f, 50.0f);
		// Energy is travel time with a margin: a target 20 units away with speed 10 gives a
		// maximum of 3.2 seconds and a minimum of 1.6. The distance is clamped to 50.
		referenceEmitter.maxEnergy = (mag / emitterVelocity1) * 1.6f;
		referenceEmitter.minEnergy = referenceEmitter.maxEnergy * 0.5f;

		referenceEmitter2.maxEnergy = (mag / emitterVelocity2) * 2.8f;
		referenceEmitter2.minEnergy = referenceEmitter2.maxEnergy * 0.7f;
	}
}
