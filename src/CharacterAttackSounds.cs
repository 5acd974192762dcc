using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays an attack sound when an attack happens.
/// </summary>
public class CharacterAttackSounds : CharacterSounds
{
    public List<AudioAsset> attackSounds = new List<AudioAsset>();    

    public void PlayAttackSound()
    {
        PlayRandom(attackSounds);
    }
}
