/*
 * Plays music through one looping AudioPlayer per AudioAsset, kept in playing and parented under a
 * single "Music Control" object that is created on first access and survives scene loads.
 * FadeAsset fades one asset's volume, creating its player at volume zero if needed. CrossFadeMusic
 * and FadeOutAll put assets to drop into cleanupList with a duration. CleanUp then starts a
 * fade-out-and-destroy for each and returns the longest one, so callers can yield on it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Music : MonoBehaviour 
{
	static Music _instance;
	public static Music instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = SetupMusic();
			}
			return _instance;
		}
	}
	
	Dictionary<AudioAsset, AudioPlayer> playing = new Dictionary<AudioAsset, AudioPlayer>();
	Dictionary<AudioAsset, float> cleanupList = new Dictionary<AudioAsset, float>();
	
	static Music SetupMusic()
	{
		GameObject controlObject = new GameObject("Music Control");
		Music control = controlObject.AddComponent<Music>();
		DontDestroyOnLoad(controlObject);
		return control;
	}
	
	AudioPlayer CreatePlayer(string identifier)
	{
		GameObject playerObject = new GameObject("Audio Player: " + identifier);
		playerObject.transform.parent = transform;
		AudioPlayer player = playerObject.AddComponent<AudioPlayer>();
		player.source.loop = true;
		return player;
	}

	public Coroutine CrossFadeMusic(AudioAsset asset, float volume, float duration)
	{
		// Cross-fading to an asset that is already playing keeps its player and only re-targets
		// its volume.
		foreach (var pair in playing)
		{
			if (pair.Key != asset)
			{
				cleanupList.Add(pair.Key, duration);
			}
		}
		
		CleanUp();
		
		return FadeAsset(asset, volume, duration);
	}
	
	public Coroutine FadeOutAll(float duration)
	{
		foreach (var pair in playing)
		{
			cleanupList.Add(pair.Key, duration);
		}
		return CleanUp();
	}

	Coroutine CleanUp()
	{
		Coroutine longestFade = null;
		// With nothing to clean up, this returns null; for example, FadeOutAll when nothing is
		// playing.
		float mostDuration = float.NegativeInfinity;
		
		foreach (var pair in cleanupList)
		{
			// StartCoroutine runs FadeOutAndStop up to its first yield, so the asset has already
			// left playing. Example: fades of 1 s and 3 s return the 3 s one.
			Coroutine fade = StartCoroutine(FadeOutAndStop(pair.Key, pair.Value));
			if (pair.Value > mostDuration)
			{
				longestFade = fade;
				mostDuration = pair.Value;
			}
		}
		
		cleanupList.Clear();
		return longestFade;
	}
	
	public Coroutine FadeAsset(AudioAsset asset, float volume, float duration)
	{
		if (asset == null)
		{
			//wait dammit.
			return new Timer(duration, true).Wait();
		}

		AudioPlayer player = null;
		
		if (playing.ContainsKey(asset))
		{
			//continue fade
			player = playing[asset];
		}
		else
		{
			//add new one at 0 and fade it
			player = CreatePlayer(asset.name);
			// Started at volume 0, so the FadeVolume below acts as a fade-in.
			player.PlayAsset(asset, 0);
			playing.Add(asset, player);
		}
		
		return player.FadeVolume(volume, duration);
	}
	
	IEnumerator FadeOutAndStop(AudioAsset asset, float duration)
	{
		// FadeAsset must run first, while the asset is still in playing, so it reuses the existing
		// player. Removing the asset afterwards means a later FadeAsset of it creates a fresh
		// player instead of reviving this one.
		Coroutine fade = FadeAsset(asset, 0, duration);
		AudioPlayer player = playing[asset];
		player.name += " (Removing)";
		playing.Remove(asset);
		
		yield return fade;
		
		Destroy(player.gameObject);
	}
}
