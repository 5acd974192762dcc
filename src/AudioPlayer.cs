using UnityEngine;
using System.Collections;

/// <summary>
/// Plays AudioAssets through the AudioSource on its object, or as one-shots anywhere with Blast.
/// A null asset, or one without a clip, plays nothing.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	AudioSource _source;
	float assetVolume = 1f;
	float playerVolume = 1f;
	int fadeId;

	/// <summary>
	/// The AudioSource on this object, added if missing, so it can be set up right after
	/// AddComponent.
	/// </summary>
	public AudioSource source
	{
		get
		{
			if (_source == null)
			{
				_source = GetComponent<AudioSource>();
				if (_source == null)
				{
					_source = gameObject.AddComponent<AudioSource>();
				}
			}
			return _source;
		}
	}

	public bool isPlaying
	{
		get { return source.isPlaying; }
	}

	/// <summary>
	/// Plays a one-shot of the asset at a world position, at the asset's volume.
	/// </summary>
	public static void Blast(AudioAsset asset, Vector3 position)
	{
		if (asset == null || asset.clip == null)
		{
			return;
		}
		AudioSource.PlayClipAtPoint(asset.clip, position, asset.volume);
	}

	public void PlayAsset(AudioAsset asset)
	{
		PlayAsset(asset, 1f);
	}

	/// <summary>
	/// Plays the asset on this player's source, replacing what it was playing, at volume times the
	/// asset's own volume. Stops any volume fade in progress.
	/// </summary>
	public void PlayAsset(AudioAsset asset, float volume)
	{
		if (asset == null || asset.clip == null)
		{
			return;
		}
		fadeId++;
		assetVolume = asset.volume;
		playerVolume = volume;
		AudioSource s = source;
		s.clip = asset.clip;
		s.pitch = asset.PickPitch();
		s.volume = assetVolume * playerVolume;
		s.Play();
	}

	/// <summary>
	/// Fades the volume given to PlayAsset to a new value over duration seconds of real time, so
	/// fades go on while the game is paused. A later fade or play takes over from this one, which
	/// then ends.
	/// </summary>
	public Coroutine FadeVolume(float volume, float duration)
	{
		fadeId++;
		return StartCoroutine(Fade(fadeId, playerVolume, volume, duration));
	}

	IEnumerator Fade(int id, float from, float to, float duration)
	{
		Timer timer = new Timer(duration, true);
		while (timer && id == fadeId)
		{
			SetPlayerVolume(Mathf.Lerp(from, to, timer.progress));
			yield return null;
		}
		if (id == fadeId)
		{
			SetPlayerVolume(to);
		}
	}

	void SetPlayerVolume(float volume)
	{
		playerVolume = volume;
		source.volume = assetVolume * playerVolume;
	}
}
