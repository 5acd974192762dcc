/*
 * Pauses and resumes play with a fade. Showing adds a time modifier of 0 through TimeManager,
 * brings up the vignetting and the target HUD layer, and fades the other layers out; hiding
 * reverses all of this. The CrossFade coroutine holds _fading for its whole run, and TogglePause
 * is ignored until it ends. Once the ShowResults game event arrives, an open pause screen is
 * hidden and pausing stays turned off.
 */
using System.Collections;
using UnityEngine;

public class PauseScreen : MonoBehaviour {
	public string targetLayer = string.Empty;
	public float fadeDuration = 1f;
	
	private HUDLayers _hudLayers;
	
	private MappedVignetting _vignetting;
	
	private bool _shown = false;
	
	private bool _fading;
	
	private bool pauseEnabled = true;
	
	protected HUDLayers hudLayers {
		get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD")); }
	}
	
	private MappedVignetting vignetting {
		get {
			if (_vignetting == null) {
				// Looked up again whenever the cached component is missing or destroyed.
				_vignetting = Camera.main.GetComponent<MappedVignetting>();
			}
			return _vignetting;
		}
	}
	
	private void Start () {
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	private void OnGameEvent (GameEventType eventType) {
		if (eventType == GameEventType.ShowResults) {
			// Hiding here also removes the time modifier, so the results are not shown under the
			// pause's zero modifier.
			if (shown) HidePauseScreen();
			pauseEnabled = false;
		}
	}
	
	public bool shown {
		get { return _shown; }
		private set { _shown = value; }
	}
	
	public void TogglePause () {
		// Presses during a fade are dropped, not queued.
		if (_fading || !pauseEnabled) return;
		if (shown) {
			HidePauseScreen();
		}
		else {
			ShowPauseScreen();
		}
	}
	
	private void ShowPauseScreen () {
		// shown is set before the coroutine starts, and CrossFade reads it to pick its branch.
		shown = true;
		
		StartCoroutine("CrossFade", new FadeLayersInfo(
			0f,
			1f,
			fadeDuration
		));
		
		// The modifier is keyed by this object; RemoveTimeModifier in HidePauseScreen takes it
		// away with the same key.
		TimeManager.AddTimeModifier(this, 0f);
	}
	
	private void HidePauseScreen () {
		shown = false;
		
		StartCoroutine("CrossFade", new FadeLayersInfo(
			1f,
			0f,
			fadeDuration
		));
		
		TimeManager.RemoveTimeModifier(this);
	}
	
	private IEnumerator CrossFade (FadeLayersInfo info) {
		_fading = true;
		
		// The vignetting jumps to the start alpha, 0 when showing, then fades to the target over
		// fadeDuration.
		vignetting.effectStrength = info.startAlpha;
		vignetting.FadeStrength(info.targetAlpha, info.fadeDuration);

		hudLayers.FadeLayer(targetLayer, info.targetAlpha, info.fadeDuration);
		if (shown) {
			// The other layers' alphas are kept, so hiding gives each its own back: a layer that
			// was hidden before the pause (such as the results) stays hidden.
			otherAlphas.Clear();
			foreach (HUDLayers.HUDLayer layer in hudLayers.hudlayers) {
				// Each other layer's alpha is recorded before being faded to startAlpha, 0 when
				// showing, so the next hide can restore it.
				if (layer.id != targetLayer) otherAlphas[layer.id] = hudLayers.GetAlpha(layer.id);
			}
			yield return hudLayers.FadeOtherLayers(targetLayer, info.startAlpha, info.fadeDuration);
		}
		else {
			Coroutine fade = null;
			foreach (var other in otherAlphas) {
				fade = hudLayers.FadeLayer(other.Key, other.Value, info.fadeDuration);
			}
			// All fades share fadeDuration, so waiting for the last one started covers the rest;
			// with no recorded layers fade is null and the yield waits one frame.
			yield return fade;
		}
		
		_fading = false;
	}
	
	private System.Collections.Generic.Dictionary<string, float> otherAlphas = new System.Collections.Generic.Dictionary<string, float>();
	
	private struct FadeLayersInfo {
		public float startAlpha;
		public float targetAlpha;
		public float fadeDuration;
		public FadeLayersInfo (float startAlpha, float targetAlpha, float fadeDuration) {
			this.startAlpha = startAlpha;
			this.targetAlpha = targetAlpha;
			this.fadeDuration = fadeDuration;
		}
	}
}
