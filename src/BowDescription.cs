using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BowDescription : ProjectileWeaponDescription
{
	public float maxAimAngle = 180.0f;

	public int numberOfProjectiles = 10;
	
	public float spreadAngle = 40.0f;

	public float fireDuration = 0.3f;

    private bool release;

	private UnityEngine.Transform _spawnTrans;

	private List<Projectile> projectiles = new List<Projectile>();
	
	public Transform spawnTrans {
		get {
			if(_spawnTrans == null) {
				_spawnTrans = character.limbs.GetLimb(spawnLimbName);
			}
			return _spawnTrans;
		}
	}

	public void PrepareArrow() {
		StopCoroutine("ShootArrows");
		StartCoroutine("ShootArrows");
	}

	/// <summary>
	/// Arrows are spawned parented to the spawn limb so they follow it while the shot is held; none
	/// flies until ReleaseArrow sets the release flag.
	/// </summary>
	IEnumerator ShootArrows() {
		// Arrows of an earlier shot that were never released are destroyed, not left on the hand.
		foreach(Projectile projectile in projectiles) {
			if(projectile != null && !projectile.enabled)
				Destroy(projectile.gameObject);
		}
		projectiles.Clear();
		for(int i = 0; i < numberOfProjectiles; i++) {
			GameObject go = Instantiate(projectilePrefab, spawnTrans.position, spawnTrans.rotation) as GameObject;
			Projectile projectile = go.GetComponent<Projectile>();
			InitializeProjectile(projectile);
			projectiles.Add(projectile);
		}

		yield return StartCoroutine("WaitForRelease");

		// Spreads the fan evenly: with 10 arrows over 40 degrees each step is 4 degrees, starting
		// at -18, so angles run -18 to 18 and a single arrow flies straight.
		float angleStep = spreadAngle / Mathf.Max(projectiles.Count, 1);
		float startAngle = -0.5f * spreadAngle + 0.5f * angleStep;
		for(int i = 0; i < projectiles.Count; i++) {
			// Without a target the arrows fly along the character's flattened forward, so they
			// stay level before the aim-up offset.
			Vector3 dir = targetTransform == null ? Math.FlattenY(character.rootTransform.forward).normalized: (targetTransform.position - spawnTrans.position).normalized;
			Transform t = projectiles[i].trans;
			float angle = startAngle + (i * angleStep);
			t.rotation = Quaternion.LookRotation(dir);
			t.RotateAround(Vector3.up, angle * Mathf.Deg2Rad);
			t.RotateAround(-t.right, aimUpOffset * Mathf.Deg2Rad);
			LaunchProjectile(projectiles[i]);
			if(fireDuration > 0.0f) {
				// Spaces shots so the whole fan takes fireDuration; 0.3 s over 10 arrows is 0.03 s
				// apart.
				yield return new WaitForSeconds(fireDuration / numberOfProjectiles);
			}
		}
	}

	private void InitializeProjectile(Projectile projectile) {
		projectile.trans.parent = spawnTrans;
		projectile.SetOwner(character.rootTransform.gameObject);
		projectile.enabled = false;

		foreach(EffectController fx in projectile.effects) {
			fx.Disable();
		}
	}


	void LaunchProjectile(Projectile projectile) {
		StartCoroutine(_LaunchProjectile(projectile));
	}

	/// <summary>
	/// Effects are enabled one frame after unparenting, so they start at the launch pose rather
	/// than the hand.
	/// </summary>
	IEnumerator _LaunchProjectile(Projectile projectile) {
		projectile.trans.parent = null;
		projectile.enabled = true;

		yield return null;

		foreach(EffectController fx in projectile.effects) {
			fx.Enable();
		}

		GuidedProjectile gp = projectile as GuidedProjectile;
		if(gp != null) {
			gp.SetTarget(targetTransform);
		}
	}
	
	IEnumerator WaitForRelease() {
		release = false;
		while(!release) {
			yield return null;
		}
		
		// Cleared again so a release arriving before the next shot does not fire it early.
		release = false;
	}
	
	public void ReleaseArrow() {
		release = true;
        StopAim();
	}

    public override void OnDeselected()
    {
        base.OnDeselected();
        // Stops an aimed shot from firing after the weapon is put away; arrows already spawned
        // stay parented and disabled until the next PrepareArrow destroys them.
        StopCoroutine("WaitForRelease");
    }

    public void PrepareArrowSpecial()
    {
        PrepareArrow();
    }

    public void ReleaseArrowSpecial()
    {
        ReleaseArrow();
    }

}
