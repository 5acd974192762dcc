using UnityEngine;

/// <summary>
/// Small targeting preset for adaptable weapons that have multiple different fire patterns
/// Primarily used in WeaponDescription_Charge
/// </summary>
[System.Serializable]
public class TargetingPreset
{
	/// <summary>
	/// Minimum distance we need to be.
	/// </summary>
	public float minRange = 0.0f;

	/// <summary>
	/// Maximum distance we should be.
	/// </summary>
	public float maxRange = 5.0f;

	/// <summary>
	/// Dot comparison for where the targeted object is from us relative to our targeting.
	/// </summary>
	public float straigthDotLimit;

	/// <summary>
	/// Arguments are stored as given; nothing checks that minRange is at most maxRange.
	/// </summary>
	public TargetingPreset(float minRange, float maxRange, float straightDotLimit)
	{
		this.minRange = minRange;
		this.maxRange = maxRange;
		this.straigthDotLimit = straightDotLimit;
	}
}
