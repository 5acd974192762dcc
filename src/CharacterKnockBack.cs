/*
 * Pushes the character away from the damager after damage; by default this happens only when the
 * hit was blocked. The push eases out over a short duration and comes with a camera shake.
 */
using UnityEngine;
using System.Collections;

public class CharacterKnockBack : CharacterScript 
{
	private EventInfo<DamageInfo> damageEvent;
	private CameraShaker _shaker;
	
	public bool onlyKnockBackWhenBlocked = true;
	public float knockBackDuration = 0.2f;
	public float camerashakeStrength = 0.025f;
	
	private CameraShaker shaker
	{
		get
		{
			if(_shaker == null)
			{
				_shaker = Hierarchy.GetComponentWithTag<CameraShaker>("CameraSystem");
			}
			return _shaker;
		}
	}
	
	private void Start()
	{
		damageEvent = character.events.damageEvent;
		damageEvent.Subscribe(OnDamageEvent);
	}
	
	private void OnDamageEvent(DamageInfo info)
	{
		if(onlyKnockBackWhenBlocked && !info.blocked) return;
		
		// Damage types other than ballistic and melee get zero strength. They cause no movement
		// but still restart the shake.
		float knockBackStrength = 0f;
		switch(info.damageType)
		{
		case DamageType.ballistic:  knockBackStrength = 2f; break;
		case DamageType.melee:		knockBackStrength = 4f; break;
		}
		
		// The direction points from the damager to the character and includes any height
		// difference.
		Vector3 pushDirection = (character.rootTransform.position - info.damager.transform.position).normalized;
		KnockBack(knockBackStrength * pushDirection);
	}
	
	public void KnockBack(Vector3 direction)
	{
		StopCoroutine("_KnockBack");
		StartCoroutine("_KnockBack", direction);
	}
	
	private IEnumerator _KnockBack(Vector3 direction)
	{
		if(camerashakeStrength > 0f) shaker.Shake(camerashakeStrength);
		Timer t = new Timer(knockBackDuration);
		while(t)
		{
			// Speed scales with the easeOut curve applied to the remaining fraction of time,
			// multiplied by deltaTime each frame.
			Vector3 move = direction * EasingFunction.easeOut.Ease(1 - t.progress) * Time.deltaTime;
			character.controller.Move(move);
			yield return null;
		}
	}
	
	private void OnDestroy()
	{
		damageEvent.Unsubscribe(OnDamageEvent);
	}
}
