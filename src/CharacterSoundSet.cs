/*
 * Picks clips without repeats until every clip in audioAssets has come up once, then refills the
 * free list and starts over. playedList records what has been picked since the last refill.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterSoundSet
{
    public List<AudioAsset> audioAssets = new List<AudioAsset>();

    List<AudioAsset> playedList = new List<AudioAsset>();
    List<AudioAsset> freeList = new List<AudioAsset>();

    public AudioAsset PickRandom()
    {
        ManageLists();
        // With three assets, three picks each return a different clip in random order, and the
        // fourth pick refills first.
        AudioAsset chosenAsset = Arrays.PickRandomAndRemove(freeList);
        playedList.Add(chosenAsset);
        return chosenAsset;
    }

    void ManageLists()
    {
        if (freeList.Count == 0)
        {
            freeList.AddRange(audioAssets);
            playedList.Clear();
        }
    }
}
