/*
 * Plays one random wing-beat clip through the base play chance and routing each time PlayWingBeat
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterFlyingSounds : CharacterSounds
{
    public List<AudioAsset> wingBeatSounds = new List<AudioAsset>();

    public void PlayWingBeat()
    {
        PlayRandom(wingBeatSounds);
    }
}
