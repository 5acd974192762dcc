/*
 * Shared playback for character sound scripts. PlayRandom rolls against playChance, picks a random
 * clip from the given list and routes it. playAtListener sends every clip as a blast at the main
 * camera's position. Otherwise the blast flag chooses between a blast at this object's position
 * and playing through audioPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// // Base class for character sound scripts.
/// </summary>
public abstract class CharacterSounds : MonoBehaviour
{
    // references
    public AudioPlayer audioPlayer;
    public AudioSource source;
	
	// configuration
	public float playChance = 1f;

    // blast settings
    public bool playAtListener = false;
    
    Transform _cameraTrans;
    protected Transform cameraTrans
    {
        // The main camera transform is cached on first use.
        get { return _cameraTrans ?? (_cameraTrans = Camera.main.transform); }
    }

    Transform _trans;
    protected Transform trans
    {
        get { return _trans ?? (_trans = transform); }
    }

    protected void PlayRandom(List<AudioAsset> collection)
    {
        PlayRandom(collection, false);
    }

    protected void PlayRandom(List<AudioAsset> collection, bool blast)
    {
        // Random.value is in 0..1, so a playChance of 1 always plays and 0.25 plays about a
        // quarter of the time.
        if (Random.value > playChance) return;

        AudioAsset chosen = Arrays.PickRandom(collection);

        if (playAtListener)
        {
            if (cameraTrans != null)
                AudioPlayer.Blast(chosen, cameraTrans.position);
            else
                AudioPlayer.Blast(chosen, Camera.main.transform.position);
        }
        else if (blast)
        {
            AudioPlayer.Blast(chosen, trans.position);
        }
        else
        {
            audioPlayer.PlayAsset(chosen);
        }
    }    
}
