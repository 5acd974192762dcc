/*
 * Plays the fire crackle sound whenever the linked character takes damage, unless the player is
 * already playing, so overlapping hits start no second playback.
 */
using UnityEngine;
using System;

public class Tent : MonoBehaviour
{
	public CharacterEvents characterEvents;
	public AudioAsset fireCrackleSound;
	public AudioPlayer fireCracklePlayer;
	
	void Start()
	{
		characterEvents.damageEvent.Subscribe(Damage);
	}
	
	public void Damage(DamageInfo damageInfo)
	{
		if (fireCracklePlayer.isPlaying) return;
		
		fireCracklePlayer.PlayAsset(fireCrackleSound);
	}
}
