/*
 * PlayHurtSound plays a random hurt clip. On the death event a clip is played with blast set, so
 * it comes from this object's position rather than through audioPlayer unless playAtListener is
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterHurtSounds : CharacterSounds
{
    // references
    public CharacterEvents characterEvents;

	// configuration
	public List<AudioAsset> hurtSounds = new List<AudioAsset>();

    void Start()
    {
        characterEvents.deathEvent.Subscribe(OnDeath);        
    }

    public void OnDeath(DamageInfo damageInfo)
    {
        PlayRandom(hurtSounds, true);
    }

	public void PlayHurtSound()
	{
        PlayRandom(hurtSounds);
	}
}
