/*
 * Chooses impact or block sounds by damage type and plays them on the character's damage and death
 * events. Start subscribes PlayImpactSound to both events and builds a damage-type dictionary. An
 * unknown type falls back to the first set's impact list, and a blocked hit uses the block list. A
 * killing blow is sent as a blast from this object's position.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterImpactSoundSet
{
    public DamageType damageType;
    public List<AudioAsset> impactSounds = new List<AudioAsset>();
    public List<AudioAsset> blockSounds = new List<AudioAsset>();
}

// Character script to make him sound during Damage Impact
public class CharacterImpactSounds : CharacterSounds
{    
    // references        
    public CharacterEvents characterEvents;

    // configuration
    public List<CharacterImpactSoundSet> impactSoundSets = new List<CharacterImpactSoundSet>();

    Dictionary<DamageType, CharacterImpactSoundSet> impactSoundsDic = new Dictionary<DamageType, CharacterImpactSoundSet>();

    void Start()
    {
        //Subscribe to see if damage message happens
        characterEvents.damageEvent.Subscribe(PlayImpactSound);
        // on death, play impact sound
        characterEvents.deathEvent.Subscribe(PlayImpactSound);

        // initialize dictionary
        foreach (CharacterImpactSoundSet set in impactSoundSets)
        {
            // A duplicate damageType makes Dictionary.Add throw.
            impactSoundsDic.Add(set.damageType, set);
        }
    }



    public void PlayImpactSound(DamageInfo damageInfo)
	{
        if (damageInfo.damageResult == DamageResult.Ignored) return;

        DamageType damageType = damageInfo.damageType;

        // The fallback for unknown types ignores blocked and uses the first set's impact list, so
        // impactSoundSets needs at least one set.
        CharacterImpactSoundSet impactSoundSet = impactSoundSets[0];
        List<AudioAsset> impactSounds = impactSoundSet.impactSounds;

        if (impactSoundsDic.ContainsKey(damageType))
        {
            impactSoundSet = impactSoundsDic[damageType];
            impactSounds = (damageInfo.blocked) ? impactSoundSet.blockSounds : impactSoundSet.impactSounds;
        }

        // A set with an empty or unassigned list plays nothing for that hit.
        if (impactSounds == null || impactSounds.Count == 0) return;

        // plays at listener if the damage was a killing blow
        bool playAtListener = damageInfo.victim != null && damageInfo.victim.gameStatus == CharacterGameStatus.dead;

        // A dead victim marks the killing blow. Blast mode then plays the clip at this object's
        // position instead of through audioPlayer, unless playAtListener sends it to the camera.
        PlayRandom(impactSounds, playAtListener);
    }
}
