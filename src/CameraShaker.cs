/*
 * Additive effect that pushes the camera along its blended up vector while a shake runs. Shake
 * starts a coroutine that sets shakeMagnitude every frame, and GetPositionOffset adds up times
 * that magnitude to the shared offset.
 */
using UnityEngine;
using System.Collections;

public class CameraShaker : AdditiveCameraScript
{
    public int shocks = 5;
    public const float shakeAmplitude = 0.7f;
    public const float shakeDuration = 0.4f;

    private float shakeMagnitude;

    public void Shake(float power)
    {
        this.Shake(power, this.shocks, shakeDuration);
    }

    public void Shake(float power, int shocks)
    {
        this.Shake(power, shocks, shakeDuration);
    }

    public void Shake(float power, int shocks, float shakeDuration)
    {
        StartCoroutine(this.ShakeIt(power, shocks, shakeDuration));
    }

    IEnumerator ShakeIt(float power, int shocks, float shakeDuration)
    {
        var timer = new Timer(shakeDuration, true);
        while (timer)
        {
            // The amplitude falls linearly to 0 over the shake. At a power of 1 and progress 0.5,
            // the result is 0.35 times the wave value.
            shakeMagnitude = shakeAmplitude * power * Math.SquareWave(timer.progress * shocks) * (1f - timer.progress);
            yield return null;
        }
        // Reset so the camera settles back once the timer ends.
        shakeMagnitude = 0;
    }

    public override void GetPositionOffset(ref Vector3 offset, Vector3 fwd, Vector3 up)
    {
        offset += up * shakeMagnitude;

        var v = up * shakeMagnitude;
        var p = Camera.main.transform.position;

        // Debug line drawn from Camera.main's position.
        Debug.DrawLine(p, p + v, Color.white);
    }
}
