/*
 * Holds one character's event channels and provides methods that raise them. This way damage,
 * death, status changes and target changes reach every subscribed component.
 */
using UnityEngine;

public class CharacterEvents : MonoBehaviour
{
	public EventInfo<CharacterGameStatus> statusChangeEvent = new EventInfo<CharacterGameStatus>();
	public EventInfo<DamageInfo> damageEvent = new EventInfo<DamageInfo>();
	public EventInfo<DamageInfo> damageResponseEvent = new EventInfo<DamageInfo>();
	public EventInfo<DamageInfo> deathEvent = new EventInfo<DamageInfo>();
	public EventInfo<Combatant> targetChangeEvent = new EventInfo<Combatant>();
	public EventInfo<bool> targetAttackEvent = new EventInfo<bool>();
	
	public void OnStatusChanged(CharacterGameStatus status)
	{
		statusChangeEvent.Invoke(status);
	}
	
	public void OnReceivedDamage(DamageInfo damageInfo)
	{
		damageEvent.Invoke(damageInfo);
	}
	
	public void OnDamageResponse(DamageInfo damageInfo)
	{
		damageResponseEvent.Invoke(damageInfo);
	}
	
	public void OnDied(DamageInfo damageInfo)
	{
		// Death is also raised on the global game event, so listeners that are not tied to this
		// character receive it.
		deathEvent.Invoke(damageInfo);
		GameEvents.deathEvent.Invoke(damageInfo);
	}
	
	public void OnTargetChanged(Combatant newTarget)
	{
		targetChangeEvent.Invoke(newTarget);
	}
}
