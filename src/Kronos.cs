/*
 * Drives a boss character's appear and attack animations and hands fireballs to the spawn
 * sequences queued with it. The appear clip must finish before any attack can start.
 * RegisterForSpawn starts an attack if none is running and queues the sequence. When an attack
 * ends, the coroutine starts another while the queue is not empty. Fire empties the queue,
 * creating one fireball per queued sequence and passing it to that sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (AnimationProperties))]
public class Kronos : MonoBehaviour {
	
	private Animation _animation;
	
	/// <summary>
	/// Looked up in children on first use and cached; the lookup is repeated while nothing has been
	/// found.
	/// </summary>
	private Animation animation {
		get {
			if (_animation == null) {
				_animation = GetComponentInChildren<Animation>();
			}
			return _animation;
		}
	}
	
	private AnimationProperties _animProps;
	
	private AnimationProperties animProps {
		get { return _animProps ?? (_animProps = GetComponent<AnimationProperties>()); }
	}
	
	private FireballSpawnPositions _spawnPos;
	
	private FireballSpawnPositions spawnPos {
		get { return _spawnPos ?? (_spawnPos = GetComponentInChildren<FireballSpawnPositions>()); }
	}
	
	public GameObject fireballPrefab;
	
	public bool appearOnStart = true;
	
	private List<AI_A_SpawnSequence_Fireball> toSpawn = new List<AI_A_SpawnSequence_Fireball>();
	
	private bool appeared;
	
	private bool attacking;
	
	private readonly string anim_idle = "idle";
	private readonly string anim_appear = "appear";
	private readonly string anim_attack = "attack";
	
	
	private void Start () {
		if (appearOnStart) Appear();
	}
	
	public void RegisterForSpawn (AI_A_SpawnSequence_Fireball makhai) {
		// A sequence can be queued only once until Fire clears the queue; a second registration
		// throws.
		if (toSpawn.Contains(makhai)) throw new Exception("Makhai allready registered with kronos");
		// Attack throws if the appear clip has not finished, and since Add comes after it, the
		// sequence is then not queued.
		if (!attacking) Attack();
		toSpawn.Add(makhai);
	}
	
	private void Fire () {
		foreach (AI_A_SpawnSequence_Fireball spawn in toSpawn) {
			spawn.Spawn(SpawnFireball(spawn));
		}
		// Cleared after the loop because the list must not change while it is being enumerated.
		toSpawn.Clear();
	}
	
	private MakhaiFireball SpawnFireball (AI_A_SpawnSequence_Fireball spawnSequence) {
		Vector3 spawnPosition = spawnPos.GetPosition();
		GameObject instance = (GameObject) Instantiate(spawnSequence.fireballPrefab, spawnPosition, Quaternion.identity);
		return instance.GetComponent<MakhaiFireball>();
	}
	
	/// <summary>
	/// Idle is played before the appear clip is started, so Play, which stops other clips on the
	/// same layer, does not cut the appear clip short.
	/// </summary>
	public void Appear () {
		animation.Play(anim_idle);
		StartCoroutine(DoAppear());
	}
	
	private IEnumerator DoAppear () {
		animation.Play(anim_appear);
		while (animation[anim_appear].normalizedTime < 1f) yield return null;
		// The appear clip's weight is faded to zero rather than stopped, and appeared is set
		// without waiting for that fade to end.
		animation.Blend(anim_appear, 0f, animProps.GetFadeInTime(anim_appear));
		appeared = true;
	}
	
	private void Attack () {
		if (!appeared) throw new Exception("Kronos cannot attack because he hasn't appeared yet");
		if (attacking) throw new Exception("Kronos cannot attack because he is allreay attacking");
		StartCoroutine(DoAttack());
	}
	
	private IEnumerator DoAttack () {
		attacking = true;
		animation.CrossFade(anim_attack);
		while (animation[anim_attack].normalizedTime < 1f) yield return null;
		float fadeOutTime = animProps.GetFadeInTime(anim_attack);
		animation.Blend(anim_attack, 0f, fadeOutTime);
		// attacking stays true through the whole fade-out, so a registration during it only queues
		// and does not start a second attack.
		yield return new WaitForSeconds(fadeOutTime);
		animation.Stop(anim_attack);
		attacking = false;
		// Attack is called only after attacking is cleared, so its own check passes and the
		// sequences queued during this attack get a new one.
		if (toSpawn.Count > 0) Attack();
	}
	
	public Coroutine WaitForAppear () {
		// Callers can yield on the returned Coroutine; it ends on the first frame appeared is
		// true, or at once if it already is.
		return StartCoroutine(DoWaitForAppear());
	}
	
	private IEnumerator DoWaitForAppear () {
		while (!appeared) yield return null;
	}
}
