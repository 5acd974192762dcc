/*
 * Drives the playback speed of chosen animation states from two multipliers. Start records each
 * named state, found through CharacterAnimationSets, together with its speed at that moment. Every
 * Update clamps the global and per-state multipliers into the range 0 to 3 and writes the original
 * speed times both. Because Update rewrites the speed every frame, any other change to these
 * states' speed is overwritten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationSpeedMultiplier : MonoBehaviour {
	public const float MIN_MULTIPLIER = 0;
	public const float MAX_MULTIPLIER = 3;
	
	private CharacterAnimationSets _anim;
	public CharacterAnimationSets anim { get {
		if (_anim == null)
			_anim = GetComponentInChildren<CharacterAnimationSets>();
		return _anim; 
	} }

	public bool getAnimations = false;
	
	public List<AnimationSpeedInfo> anims = new List<AnimationSpeedInfo>();
	public float globalSpeedMultiplier = 1;
	
	void Start() {
		foreach (AnimationSpeedInfo info in anims) {
			if (string.IsNullOrEmpty(info.animation))
				continue;
			info.state = anim[info.animation];
			info.originalSpeed = info.state.speed;
		}
	}
	
	void Update() {
		globalSpeedMultiplier = Mathf.Clamp(globalSpeedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);

		foreach (AnimationSpeedInfo info in anims) {
			// Entries that Start skipped for an empty name have no state.
			if (info.state == null)
				continue;
			info.speedMultiplier = Mathf.Clamp(info.speedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);
			// Example: an original speed of 1.2, a multiplier of 1.5 and a global multiplier of 2
			// give 3.6.
			info.state.speed = info.originalSpeed * info.speedMultiplier * globalSpeedMultiplier;
		}
	}
	
	#region Fade In/Out AnimationSpeed
	public Coroutine FadeGlobalSpeed(float targetValue, float duration) {
		// Starting the coroutine by name lets this StopCoroutine end a running fade, and the new
		// fade begins from the current value. The string overload takes one argument, which is why
		// FadeInfo bundles the two values.
		StopCoroutine("_FadeGlobalSpeed");
		return StartCoroutine("_FadeGlobalSpeed", new FadeInfo(targetValue, duration));
	}
	
	private IEnumerator _FadeGlobalSpeed(FadeInfo info) {
		float start = globalSpeedMultiplier;
		Timer t = new Timer(info.duration);
		while (t) {
			globalSpeedMultiplier = Mathf.Lerp(start, info.targetValue, t.progress);
			yield return null;
		}
		// Sets the exact target after the loop, since the last interpolated frame can stop short
		// of it.
		globalSpeedMultiplier = info.targetValue;
	}
	#endregion
}

[System.Serializable]
public class AnimationSpeedInfo {
	public string animation;
	public float speedMultiplier; 
	internal AnimationState state;
	internal float originalSpeed;
	
	public AnimationSpeedInfo(string animation) : this(animation, 1) { }
	public AnimationSpeedInfo(string animation, float speedMultiplier) : this(animation, speedMultiplier, null) { }
	public AnimationSpeedInfo(string animation, float speedMultiplier, AnimationState state) {
		this.animation = animation;
		this.speedMultiplier = speedMultiplier;
		this.state = state;
		// Without a state, the original speed defaults to 1; Start replaces it for entries that
		// have a name.
		this.originalSpeed = state == null ? 1 : state.speed;
	}
}

internal struct FadeInfo {
	public float targetValue;
	public float duration;

	public FadeInfo(float targetValue, float duration) {
		this.targetValue = targetValue;
		this.duration = duration;
	}
}
