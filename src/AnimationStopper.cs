/*
 * Stops named animation states, either from the serialized list at Start or through StopAnimation
 * calls. Each stop runs in its own coroutine, which waits the delay if it is positive and then
 * stops the state. The returned Coroutine lets a caller yield until that stop has happened.
 */
using UnityEngine;
using System.Collections;

public class AnimationStopper : MonoBehaviour {
	public Animation animations;
	public Animation2Delay[] animationsToStop = new Animation2Delay[0];
	
	
	private void Start() {
		foreach (Animation2Delay a in animationsToStop) {
			StopAnimation(a.animation, a.delay);
		}
	}
	
	public Coroutine StopAnimation(string animation) {
		return StopAnimation(animation, 0);
	}
	
	public Coroutine StopAnimation(string animation, float delay) {
		return StartCoroutine(_StopAnimation(animation, delay));
	}
	
	private IEnumerator _StopAnimation(string animation, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		animations.Stop(animation);
	}
	
	[System.Serializable]
	public class Animation2Delay {
		public string animation;
		public float delay;
	}
}
