/*
 * Flashes the character when it is damaged by an attacker whose tag is listed in requiredTag. An
 * empty list accepts any attacker, and damage without an attacker is ignored.
 */
using UnityEngine;

public class CharacterHitFlash : BasicHitFlash
{
	public CharacterEvents characterEvents;
	public Combatant combatant;
	
	public string[] requiredTag = { "PlayerCharacter" };
	
	protected override void Start()
	{
		base.Start();
		characterEvents.damageEvent.Subscribe(OnDamaged);
	}
	
	public void OnDamaged(DamageInfo damageInfo)
	{
		Combatant attacker = damageInfo.damager;
		if(attacker == null) return;
		
		if(requiredTag.Length == 0 || System.Array.IndexOf(requiredTag, attacker.tag) >= 0)
		{
			Glow();
		}
	}
}
