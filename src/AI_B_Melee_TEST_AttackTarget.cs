/*
 * Melee attack behaviour that stays valid while the attack target is alive and in range, or while
 * the attack clip is playing. Behave turns toward the target every tick and alternates between
 * attacking and waiting. Nothing happens while the clip plays or the wait timer runs. After a Hit
 * call it starts a wait of hitInterval, and when neither is active it calls Hit again.
 * Deactivation stops coroutines and rewinds the clip.
 */
using UnityEngine;
using System.Collections;

public class AI_B_Melee_TEST_AttackTarget : AI_Behaviour {
	
	public AI_I_MeleeTargeting meleeTargeting;
	
	public float minRange = 2.0f;
	public float maxRange = 3.0f;
	
	public float hitDuration = 1.0f;
	public float hitInterval = 1.0f;
	
	public string attackAnimationName = "attack1";
	public new Animation animation;
	
	public Renderer myRenderer;
	
	private AnimationState attackAnimation;
	
	public Color hitColor = Color.red;
	private Color defaultColor;
	private Material _mat;
	
	private Timer hitTimer;
	
	private bool wasHitting;
	private bool isHitting;
	
	private Timer waitTimer;
	
	private bool _closeEnough;
	
	private void Start() {
		// The clip state is fetched once, so animation and attackAnimationName must be set before
		// Start.
		attackAnimation = animation[attackAnimationName];
	}
	
	private bool hitting {
		get {
			// Each read also refreshes isHitting with the clip's current playing state.
			isHitting = animation.IsPlaying(attackAnimationName);
			return isHitting;
		}	
	}
	
	private bool waiting {
		get {
			return !waitTimer.expired;
		}	
	}
	
	private bool inPosition {
		get {
			
			// Reports in position with no target; IsValid rejects a null target before reaching
			// this.
			if (brain.attackTarget == null) {
				return true;
			}
			
			Vector3 point = Math.FlattenY(trans.position);
		
			Vector3 target = Math.FlattenY(brain.attackTarget.position);
			
			float d = Vector3.SqrMagnitude(point - target);
			
			float minSqDist = minRange * minRange;
			float maxSqDist = maxRange * maxRange;
			
			// Same latch as the movement behaviours: set inside minRange and kept until beyond
			// maxRange.
			if (!_closeEnough) {
				if (d < minSqDist) {
					_closeEnough = true;
				}
			}
			
			else if (_closeEnough && d > maxSqDist) {
				_closeEnough = false;
			}
			
			return _closeEnough;
		}
	}
	
	
	public override bool IsValid() {
		if (brain.attackTarget == null) return false;
		if(brain.attackTarget.gameStatus == CharacterGameStatus.dead) return false;
		
		// A swing in progress keeps the behaviour active even if the target steps out of range.
		if (hitting) return true;
		
		if(meleeTargeting.meleePositioning != null) {
			// Only registered attackers are checked for permission; other characters fall through
			// to the range test.
			if (meleeTargeting.meleePositioning.IsAttacker(navigationEntity)) {
				if (!meleeTargeting.meleePositioning.AttackAllowedFor(navigationEntity)) {
					return false;	
				}
			}
		}
		return inPosition;	
	}
	
	public override void Behave() {
		
		focus.LookAt(brain.attackTarget.navigationEntity);
		
		if (hitting || waiting) return;
		
		// Because of the earlier return, hitting is false here, so this runs only when the
		// previous tick issued a Hit. It clears the flag and starts the pause.
		if (wasHitting != hitting) {
			wasHitting = false;
			Wait();
		}
		
		if (!hitting && !waiting) {
			wasHitting = true;
			Hit(brain.attackTarget.navigationEntity);
		}
	}
	
	private void OnDrawGizmosSelected() {
		if (brain.attackTarget == null) return;
		
		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ(navigationEntity.position, minRange);
		Gizmos.DrawSphere(brain.attackTarget.position, 0.2f);
	}

	protected override void OnActivate() {
	}
	
	protected override void OnDeactivate() {
		wasHitting = false;
		
		StopAllCoroutines();
		
		// Rewinds the clip so the next attack plays from its start.
		attackAnimation.normalizedTime = 0.0f;
	}
	
	private void Hit(NavigationEntity target) {
	}
	
	/// <summary>
	/// Rewinds and crossfades into the attack clip, then yields one frame at a time until the clip
	/// stops playing.
	/// </summary>
	private IEnumerator AnimateAttack() {
		attackAnimation.normalizedTime = 0.0f;
		
		animation.CrossFade(attackAnimationName);
		
		while(animation.IsPlaying(attackAnimationName)) {
			yield return null;
		}
	}
	
	private void Wait() {
		// Each call replaces the timer with a fresh one lasting hitInterval seconds.
		waitTimer = new Timer(hitInterval);
	}
}
