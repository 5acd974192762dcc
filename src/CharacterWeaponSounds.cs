/*
 * Plays one random clip from swooshSounds through the base playback rules when PlayWeaponSwoosh is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterWeaponSounds : CharacterSounds
{
    public List<AudioAsset> swooshSounds;

    public void PlayWeaponSwoosh()
    {
        PlayRandom(swooshSounds);
    }
}
