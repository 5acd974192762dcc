using UnityEngine;
using System.Collections;

/// <summary>
/// Lets an image effect's strength be faded over time, also in edit mode.
/// </summary>
[ExecuteInEditMode]
public abstract class FadableImageEffect : ImageEffectBase
{
	/// <summary>
	/// how strong the shader effect is
	/// </summary>
	public float effectStrength = 1.0f;
	
	/// <summary>
	/// fade the strength of the shader effect to a target over a duration
	/// </summary>
	/// <param name="targetStrength">Target strength.</param>
	/// <param name="duration">Duration.</param>
	public Coroutine FadeStrength(float targetStrength, float duration)
	{
		// A new fade replaces a running one, starting from the current strength.
		StopCoroutine("Fade");
		return StartCoroutine("Fade", new FadeInfo(targetStrength, duration));
	}
	
	IEnumerator Fade(FadeInfo info)
	{
		var timer = new Timer(info.duration, true);
		var start = effectStrength;
		
		while( timer )
		{
			effectStrength = Mathf.Lerp(start, info.targetValue, timer.progress);
			yield return null;
		}
		
		// Sets the exact target after the loop, since the last lerp step may stop short of it.
		effectStrength = info.targetValue;
	}
	
}
