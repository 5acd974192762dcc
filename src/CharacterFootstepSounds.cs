/*
 * Plays a footstep clip chosen by the surface the character stands on. Start builds a tag-to-clips
 * dictionary from the configured sets. PlayFootStep skips the step when the character is airborne
 * or moving slower than the threshold. Otherwise it picks a random clip from the set matching the
 * current tag, or from the first set if none matches, and plays it through audioPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterFootstepSoundSet
{
    public string surfaceTag = "Terrain";
    public List<AudioAsset> footstepSounds = new List<AudioAsset>();
}

public class CharacterFootstepSounds : CharacterScript
{
    // references    
    public AudioPlayer audioPlayer;
    public AudioSource audioSource;

    // configuration
    public float movementThreshold = 0.1f;
	public List<CharacterFootstepSoundSet> footstepSoundSets = new List<CharacterFootstepSoundSet>();

    // private state        
    private Dictionary<string, List<AudioAsset>> footstepSoundsDic = new Dictionary<string, List<AudioAsset>>();

    protected string surfaceTag
    {
        get
        {
            return character.ground.currentSurfaceTag;
        }
    }
	
	void Start()
	{        
		// initialize dictionary
		foreach(CharacterFootstepSoundSet set in footstepSoundSets)
		{
			// Two sets with the same surfaceTag make Dictionary.Add throw.
			footstepSoundsDic.Add(set.surfaceTag, set.footstepSounds);
		}
	}
	
    public void PlayFootStep()
    {                
        if (!character.ground.isGrounded) return;

        Vector3 vel = Math.FlattenY(character.controller.velocity);

        // Squared horizontal speed is compared, so a threshold of 0.1 means about 0.32 units per
        // second.
        if (vel.sqrMagnitude < movementThreshold) return;

        // The first set is the fallback, so the list needs at least one entry.
        List<AudioAsset> footstepSounds = footstepSoundSets[0].footstepSounds;

        if (footstepSoundsDic.ContainsKey(surfaceTag))
        {
            footstepSounds = footstepSoundsDic[surfaceTag];
        }

        AudioAsset audioAsset = Arrays.PickRandom(footstepSounds);
        audioPlayer.PlayAsset(audioAsset);
    }    
}
