/*
 * Starts chosen animation states when the object starts. Each settings entry gets its own
 * coroutine, which waits its delay and then blends the state toward its weight over fadeDuration
 * seconds. A delay of zero or less blends in the same frame, without waiting.
 */
using UnityEngine;
using System.Collections;

public class AnimationKickStarter : MonoBehaviour {
	public Animation animations;
	public AnimationStartSettings[] animationsToStart = new AnimationStartSettings[0];
	
	private void Start() {
		foreach (AnimationStartSettings anim in animationsToStart) {
			StartCoroutine(KickStartAnimation(anim));
		}
	}
	
	private IEnumerator KickStartAnimation(AnimationStartSettings anim) {
		if (anim.delay > 0) {
			yield return new WaitForSeconds(anim.delay);
		}
		animations.Blend(anim.animationName, anim.weight, anim.fadeDuration);
	}
	
	[System.Serializable]
	public class AnimationStartSettings {
		public string animationName;
		public float delay = 0;
		public float weight = 1;
		public float fadeDuration = .2f;
	}
}
