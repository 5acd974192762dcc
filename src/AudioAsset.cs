using UnityEngine;

/// <summary>
/// A sound as the game plays it: a clip with its own volume and a random spread of pitch, so
/// repeated sounds such as footsteps do not all sound the same.
/// </summary>
public class AudioAsset : ScriptableObject
{
	public AudioClip clip;

	/// <summary>
	/// Volume in 0..1, before any volume the player applies.
	/// </summary>
	public float volume = 1f;

	/// <summary>
	/// Each play picks a pitch in pitch ± pitchVariation.
	/// </summary>
	public float pitch = 1f;
	public float pitchVariation = 0f;

	/// <summary>
	/// A pitch for one play, within the variation.
	/// </summary>
	public float PickPitch()
	{
		return pitch + Random.Range(-pitchVariation, pitchVariation);
	}
}
