/*
 * Plays a random hit animation on each successful hit and reports isHit while it plays. A new hit
 * restarts the reaction.
 */
using UnityEngine;
using System.Collections;

public class CharacterHitResponse : CharacterScript
{
	public bool isHit { get; private set; }
	private EventInfo<DamageInfo> damageEvent;
	
	public string[] hitAnimations = new string[0];
	
	private void Awake()
	{
		damageEvent = character.events.damageEvent;
		damageEvent.Subscribe(GetHit);
	}

	private void OnDestroy()
	{
		damageEvent.Unsubscribe(GetHit);
	}
	
	private void GetHit(DamageInfo info)
	{
		if(info.damageResult == DamageResult.Success)
		{
			StopCoroutine("_GetHit");
			StartCoroutine("_GetHit", info);
		}
	}
	
	private IEnumerator _GetHit(DamageInfo info)
	{
		// hitAnimations must not be empty, and each name must exist on the character's animations.
		string anim = Arrays.PickRandom(hitAnimations);
		AnimationState aState = character.animations[anim];
		aState.normalizedTime = 0;
		// Forcing Once makes IsPlaying turn false at the end of the clip, which clears isHit.
		aState.wrapMode = WrapMode.Once;
		character.animations.Blend(anim, 1);
		isHit = true;
		
		while(character.animations.IsPlaying(anim))
		{
			yield return null;
		}
		isHit = false;
	}
}
