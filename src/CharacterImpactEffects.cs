/*
 * Shows a hit effect each time the character's damage event fires: blood for hits that land, the
 * block effect for blocked ones, and nothing for ignored ones.
 */
using UnityEngine;

public class CharacterImpactEffects : MonoBehaviour
{
	public CharacterEvents characterEvents;

	public CharacterImpactBlood bloodEffect;

	public CharacterImpactBlock blockEffect;

	void Start()
	{
		characterEvents.damageEvent.Subscribe(OnDamage);
	}

	public void OnDamage(DamageInfo damageInfo)
	{
		CombatImpactInfo impactInfo = damageInfo.impactInfo;

		if(damageInfo.damageResult == DamageResult.Ignored) {
			return;
		}

		if(!damageInfo.blocked) {
			bloodEffect.DoEffect(impactInfo);
		}
		else {
			blockEffect.DoEffect(impactInfo);
		}
	}
}
