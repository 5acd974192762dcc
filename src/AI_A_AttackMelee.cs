/*
 * Plays a randomly chosen melee attack animation inside a coroutine and reports progress through
 * isPlaying, whose setter also fires characterEvents.targetAttackEvent with the new value.
 * StartAttack runs DoAttack, StopAttack cuts it short, and WaitUntilReady returns a coroutine that
 * finishes once isPlaying is false.
 */
using UnityEngine;
using System.Collections;

public class AI_A_AttackMelee : AI_Action {

	public CharacterEvents characterEvents;
	
	// animation
	public string[] attackAnimations = new string[] { "attack1", "attack2" };
	string currentAnimation = string.Empty;
	public Animation animation;
	
	// attack properties
	public float waitAfterAttack = 0f;
	
	// attacking state:
	bool _isPlaying = false;
	public bool isPlaying {
		get {
			return _isPlaying;
		}
		private set {
			_isPlaying = value;
			characterEvents.targetAttackEvent.Invoke(_isPlaying);
		}
	}
	

	public void StartAttack() {
		StartCoroutine("DoAttack");
	}
	
	public void StopAttack() {
		StopCoroutine("DoAttack");
		if(currentAnimation != string.Empty) {
			// Moves the clip's time forward by one full length.
			animation[currentAnimation].normalizedTime++;
		}
		isPlaying = false;
	}

	IEnumerator DoAttack() {
		currentAnimation = Arrays.PickRandom(attackAnimations);
		AnimationState anis = animation[currentAnimation];
		// Rewinds the clip so that a repeated pick of the same animation starts from the
		// beginning.
		anis.normalizedTime = 0f;
		
		animation.CrossFade(currentAnimation);
		
		isPlaying = true;
		
		// Waits frame by frame until the clip stops, then for waitAfterAttack via the Timer, and
		// only then clears isPlaying.
		while( animation.IsPlaying(currentAnimation) ) {
			yield return null;
		}
		
		Timer timer = new Timer(waitAfterAttack);
		while(timer) {
			yield return null;
		}
		
		isPlaying = false;
	}
	
	public Coroutine WaitUntilReady() {
		 return StartCoroutine("WaitForReady");
	}
	
	IEnumerator WaitForReady() {
		while( isPlaying ) {
			yield return null;
		}
	}
}
