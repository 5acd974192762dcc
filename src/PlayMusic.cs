/*
 * After an optional delay, hands asset to the Music singleton. BLEND fades only this asset to the
 * target volume; CROSSFADE also fades every other playing asset out over the same duration.
 */
using UnityEngine;
using System.Collections;

public class PlayMusic : MonoBehaviour 
{
	public enum Mode
	{
		CROSSFADE,
		BLEND,
	}
	
	public Mode mode;
	
	public AudioAsset asset;
	
	public float delay;
	
	public float to = 1;
	public float duration = 1;

	// Use this for initialization
	IEnumerator Start ()
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		if (mode == Mode.BLEND)
		{
			Music.instance.FadeAsset(asset, to, duration);
		}
		else if (mode == Mode.CROSSFADE)
		{
			Music.instance.CrossFadeMusic(asset, to, duration);
		}
	}
}
