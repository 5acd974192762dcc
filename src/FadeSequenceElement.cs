/*
 * Starts the same fade on every listed HUDElement and returns a coroutine that only waits out the
 * duration, so callers can yield on the whole group.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeSequenceElement : MonoBehaviour {
	public HUDElement[] hudElements;
	public float fadeDuration = 0.3f;
	
	public Coroutine Fade(float targetAlpha) {
		return Fade(targetAlpha, fadeDuration);
	}
	
	public Coroutine Fade(float targetAlpha, float duration) {
		foreach (HUDElement t in hudElements) {
			t.Fade(targetAlpha, duration);
		}
		return StartCoroutine("DoFade", duration);
	}
	
	public IEnumerator DoFade(float duration) {
		Timer t = new Timer(duration, true);
		while(t) {
			yield return null;
		}
	}
}
