/*
 * One layer of the camera stack. It holds a current script, an incoming script and a weight.
 * CrossFade runs as a coroutine on the owning MonoBehaviour and waits while an earlier fade is
 * running. It then fades the layer's weight in when there is no current script, fades the weight
 * out when the new script is null, and otherwise blends between the two scripts through
 * crossfadeFrac. HardCut and the end of every fade go through ForceTo, which stops the old scripts
 * and resets the state.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class CameraLayer
{
    public CameraLayer(MonoBehaviour runner, int number)
    {
        coroutineRunner = runner;
        layerNumber = number;
    }
    
    CameraScript current;
    CameraScript crossFadeScript;
    public float weight;
    public int layerNumber;
    /// <summary>
    /// At 0 only the current script is used. CrossFadeScript raises it toward the eased end value,
    /// and ForceTo sets it back to 0.
    /// </summary>
    float crossfadeFrac;
    
    MonoBehaviour coroutineRunner;

    /// <summary>
    /// Makes fades run one after another, because each queued CrossFade spins in its wait loop
    /// until this flag is cleared.
    /// </summary>
    public bool fading;

    public Coroutine CrossFade(CameraScript r, float duration, EasingType t, bool useTimeScale)
	{
		return coroutineRunner.StartCoroutine(CrossFadeImpl(r, duration, t, useTimeScale));
	}
	
	IEnumerator CrossFadeImpl(CameraScript r, float duration, EasingType t, bool useTimeScale)
	{
		// The incoming script starts moving at once, even while it waits behind an earlier fade.
		if (r)
		{
			r.StartMoving();
		}

		while(fading)
		{
			yield return null;
		}
		// When both scripts are present, or both are null, control goes to the script blend.
		// Blending to null ends in ForceTo(null), which sets the weight to 0.
		if (current == null && r != null)
		{
			current = r;
			yield return coroutineRunner.StartCoroutine(FadeLayer(1f, duration, useTimeScale));
		}
		else if (current != null && r == null)
		{
			// The current script stays in place while the weight falls, and FadeLayer clears it
			// once the weight reaches 0.
			yield return coroutineRunner.StartCoroutine(FadeLayer(0f, duration, useTimeScale));
		}
		else
		{
			yield return coroutineRunner.StartCoroutine(CrossFadeScript(r, duration, t, useTimeScale));
		}
	}

    /// <summary>
    /// Takes effect in the same frame and returns null instead of a coroutine.
    /// </summary>
    public Coroutine HardCut(CameraScript c)
    {
        if (c)
        {
            c.StartMoving();
        }
        ForceTo(c);

        return null;
    }
	
    /// <summary>
    /// Both the old script and the incoming script are stopped before the new one is installed.
    /// </summary>
    void ForceTo(CameraScript c)
	{
		if (current)
		{
			current.StopMoving();
		}
		if (crossFadeScript)
		{
			crossFadeScript.StopMoving();
		}
		
		current = c;
		crossfadeFrac = 0f;
		crossFadeScript = null;
		fading = false;
		// Any script sets the weight to full, even if the layer was only partly faded in before.
		weight = (c == null)  ? 0f : 1f;
	}
	
    IEnumerator CrossFadeScript(CameraScript c, float duration, EasingType easingType, bool useTimeScale)
	{
		fading = true;
		crossFadeScript = c;
			
		var timer = new Timer(duration, useTimeScale);
		while(timer)
		{
            // Easing types that are not listed below keep the linear progress.
            float easedValue = timer.progress;

            switch (easingType)
            {
                case EasingType.none:
                    easedValue = timer.progress;
                    break;
                case EasingType.easeIn:
                    easedValue = EasingFunction.easeIn.Ease(timer.progress);
                    break;
                case EasingType.easeOut:
                    easedValue = EasingFunction.easeOut.Ease(timer.progress);
                    break;
                case EasingType.easeInOut:
                    easedValue = EasingFunction.easeInOut.Ease(timer.progress);
                    break;
                case EasingType.easeInOutMild:
                    easedValue = EasingFunction.easeInOutMild.Ease(timer.progress);
                    break;
            }
            
            crossfadeFrac = easedValue;
			
			yield return null;
		}	
		
		// Cleared before ForceTo so the script that is becoming current is not stopped as the
		// outgoing crossfade script.
		crossFadeScript = null;
		
		ForceTo(c);
	}
	
	/// <summary>
	/// Interpolates from the weight at the start, so fading out from 0.6 gives 0.3 at the halfway
	/// point. Ending at 0 empties the layer through ForceTo(null).
	/// </summary>
	IEnumerator FadeLayer(float w, float duration, bool useTimeScale)
	{
		fading = true;
		float from = weight;
		float to = w;
	
		var t = new Timer(duration, useTimeScale);
		while(t)
		{
			weight = Mathf.Lerp(from, to, t.progress);
			yield return null;
		}
		
		weight = w;
		fading = false;
		if (weight == 0f)
		{
			ForceTo(null);
		}
	}
	
	public void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up, ref float fov)
	{
		// At exactly 0 with no current script, the pose passed in is left untouched.
		if (crossfadeFrac == 0f)
		{
			if (current)
			{
				current.GetPositionAndLookVector(ref pos, ref fwd, ref up);
				current.GetFieldOfView(ref fov);
			}
		}
		else
		{
			// Both scripts start from the same incoming pose, because these copies are taken
			// before the current script overwrites the originals.
			Vector3 tp = pos, tf = fwd, tu = up;
			float tFov = fov;
			
			if (current)
			{
				current.GetPositionAndLookVector(ref pos, ref fwd, ref up);
                current.GetFieldOfView(ref fov);
			}
			
			if (crossFadeScript)
			{
				crossFadeScript.GetPositionAndLookVector(ref tp, ref tf, ref tu);
	            crossFadeScript.GetFieldOfView(ref tFov);
			}
				
			// Directions use Slerp, and position and field of view use Lerp. At 0.25 the position
			// is a quarter of the way toward the incoming script.
			pos = Vector3.Lerp(pos, tp, crossfadeFrac);
			fwd = Vector3.Slerp(fwd, tf, crossfadeFrac);
			up = Vector3.Slerp(up, tu, crossfadeFrac);
			fov = Mathf.Lerp(fov, tFov, crossfadeFrac);
		}
	}
}
