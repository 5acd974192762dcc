/*
 * Base for HUD pieces whose shown opacity is their own alpha times the alpha of an optional named
 * layer. Subclasses draw that opacity in UpdateAlpha, which runs only once Start has set
 * initialized. A coroutine then waits for level initialization and a translator before calling
 * StartAfterInit. Fade animates alpha, and only the latest fade runs.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class HUDElement : MonoBehaviour {
	public float startAlpha = 1;
	protected struct FadeInfo{
		public float to, time;
		public FadeInfo(float to, float time) {
			this.to = to;
			this.time = time;
		}
	}
	private float _alpha = 1;
	public float alpha {
		get {
			return _alpha;
		}
		set {
			// Equal values are ignored; SetAlpha always applies.
			if(_alpha != value) {
				SetAlpha(value);
			}
		}
	}
	private HUDLayers _hudLayers;
	public string layer;
	public float visualAlpha{
		get {
			// With alpha 0.5 and a layer alpha of 0.4, the shown alpha is 0.2.
			return _alpha * (string.IsNullOrEmpty(layer) ? 1 : hudLayers.GetAlpha(layer));
		}
	}
	protected HUDLayers hudLayers {
		get {
			return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
		}
	}
	protected Translator translator { get; private set; }
	public bool initialized { get; private set; }
	protected abstract void UpdateAlpha(float alpha);

	protected virtual void Awake() {
		// Before initialization this only stores the value, which Initialize applies.
		alpha = startAlpha;
		if(!string.IsNullOrEmpty(layer)) {
			// add the update to the layer on awake so the layer can control the alpha
			hudLayers.RegisterAlphaUpdate(layer, () => {if(initialized) UpdateAlpha(visualAlpha);});
		}
	}

	protected virtual void Start() {
		Initialize();
	}

	protected void Initialize() {
		UpdateAlpha(visualAlpha);
		initialized = true;
		// translator stays null until this coroutine assigns it, so it is ready for use in
		// StartAfterInit.
		StartCoroutine(DoAfterInit(StartAfterInit));
	}

	private IEnumerator DoAfterInit(Action action) {
		yield return LevelInitialization.WaitUntilReady();
		translator = Localization.GetTranslator();
		yield return Localization.WaitForTranslator();
		action();
	}

	public void SetAlpha(float localAlpha) {
		_alpha = localAlpha;
		if(initialized) {
			UpdateAlpha(visualAlpha);
		}
	}
	
	protected virtual void StartAfterInit() {}
	
	public Coroutine Fade(float to, float time) {
		// Stopping by name first cancels a running fade, so the new one starts from the current
		// alpha.
		StopCoroutine("DoFade");
		return StartCoroutine("DoFade", new FadeInfo(to, time));
	}
	
	private IEnumerator DoFade(FadeInfo info) {
		float from = alpha;
		Timer t = new Timer(info.time, true);
		while(t) {
			alpha = Mathf.Lerp(from, info.to, t.progress);
			yield return null;
		}
		// Sets the exact target after the timer ends, since the last lerp step may fall short.
		alpha = info.to;
	}
}
