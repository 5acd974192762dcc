/*
 * Runs a spawned pickup orb. On Start its sphere colliders are disabled while it slides outward
 * along the ground plane to a random point; after 1 s the colliders come back. Then it either
 * homes in on the object tagged PlayerCharacter, or waits existTime before stopping its trail and
 * particles, fading out and destroying itself. DoMove cancels that timed removal and sends it to
 * the player. OnTrigger only spawns pickupEffect.
 */
using UnityEngine;
using System.Collections;

public class OrbMove : TriggerAction
{
	public bool moveAuto = true;
	public float exploDistance = 2.0f;
	public float moveDur;
	public GameObject pickupEffect;
	public float existTime;
	
	public Renderer orb;
	
	GameObject _target;
	GameObject target
	{
		get
		{
			// Cached; if no player is tagged, the search repeats on every access.
			if (_target == null)
			{
				_target = GameObject.FindGameObjectWithTag("PlayerCharacter");
			}
			return _target;
		}
	}
	
	bool waitingToDie;
	
	void Start()
	{
		SetCollider(false);
		StartCoroutine(DoOrbMove());
	}
	
	protected override void OnTrigger (Collider c)
	{
		if (pickupEffect != null)
		{
			Instantiate(pickupEffect, transform.position, transform.rotation);
		}
	}

	void SetCollider(bool setVal)
	{
		SphereCollider[] clorents = GetComponentsInChildren<SphereCollider>();
		
		foreach (SphereCollider clor in clorents)
		{
			clor.enabled = setVal;
		}
	}

	IEnumerator DoOrbMove()
	{
		// Runs alongside this coroutine; its 0.5 to 1 s timer has ended, or nearly ended, when the
		// colliders come back.
		StartCoroutine(Explode());
		
		yield return new WaitForSeconds(1);
		
		SetCollider(true);
		
		if (moveAuto)
		{
			StartCoroutine(Move());
		}
		else
		{
			// Started by name so that Move can stop it with StopCoroutine("WaitAndDestroy").
			StartCoroutine("WaitAndDestroy");
		}
	}
	
	IEnumerator WaitAndDestroy()
	{
		waitingToDie = true;
		yield return new WaitForSeconds(existTime);
		
		WeaponTrailRenderer trail = GetComponent<WeaponTrailRenderer>();
		trail.StopAttack();
		
		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters)
		{
			emitter.emit = false;
		}
		
		SetCollider(false);
		
		FadeOutObject.DoFade(orb, 1f);
		
		yield return new WaitForSeconds(2);
		
		Destroy(gameObject);
	}

	IEnumerator Explode()
	{
		// Length ranges from exploDistance to twice that; with the default 2, the orb lands 2 to 4
		// units away.
		Vector2 randomV2 = Random.insideUnitCircle.normalized * (exploDistance + Random.Range(0.0f, exploDistance));
		Vector3 exploTarget = new Vector3(randomV2.x, 0, randomV2.y);
		exploTarget += transform.position;
		
		Vector3 orig = transform.position;
		Timer exploTimer = new Timer(0.5f + Random.Range(0.0f, 0.5f));
		while(exploTimer)
		{
			transform.position = Vector3.Lerp(orig, exploTarget, EasingFunction.easeOut.Ease(exploTimer.progress));
			yield return null;
		}
		
		yield return null;
	}
	
	public void DoMove()
	{
		 StartCoroutine(Move());
	}

	IEnumerator Move()
	{
		// Cancels the timed removal so the orb isn't destroyed while flying to the player.
		if (waitingToDie)
		{
			StopCoroutine("WaitAndDestroy");
		}
	
		Vector3 orig = transform.position;
		Vector3 offset = new Vector3(0, 1.3f, 0);
		
		// Example: moveDur 1 gives a flight of 1 to 1.5 s.
		Timer moveTimer = new Timer(moveDur + Random.Range(0.0f, moveDur/2));
		while (moveTimer)
		{
			
			// The player's position is read every frame, so the orb follows a moving target,
			// aiming 1.3 units above it. Ease-in starts slowly and speeds up.
			transform.position = Vector3.Lerp(orig, target.transform.position + offset, EasingFunction.easeIn.Ease(moveTimer.progress));
			yield return null;
		}
		// Snaps to the exact end point, since the last frame's progress may fall short of 1.
		transform.position = target.transform.position + offset;
		
		yield return null;
	}
}
