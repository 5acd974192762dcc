using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a bunch of generic sounds
/// </summary>
public class CharacterGenericSounds : CharacterSounds
{
    public List<AudioAsset> genericSounds = new List<AudioAsset>();    

    public void PlaySound()
    {
        PlayRandom(genericSounds);
    }    
}
