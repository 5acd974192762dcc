/*
 * Shows the end-of-round result screen when the ShowResults game event fires. After a wait it
 * fades in its HUD layer and the camera vignetting, then fills in bonus XP, score and total XP
 * text. It then fades the listed elements in one after another. Start waits for localization
 * before subscribing to the event, so the translator is ready when text is filled. On a level-up
 * the power-unlocked element stays in the sequence, and once it has faded in, its overlay pulses
 * in and out without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultScreen : MonoBehaviour {
	
	public List<FadeSequenceElement> fadeSequence = new List<FadeSequenceElement>();
	
	public float perElementFade = 0.3f;
	
	public float waitDuration = 2f;
	
	public string hudLayer = "resultScreen";
	
	public FadeSequenceElement powerUnlockedElement;
	
	public HUDElement powerUnlockedOverlay;
	
	public HUDText bonusXPField;
	public HUDText scoreField;
	public HUDText totalXPField;

	private Translator translator;

	public TriggerGameEventButton facebookButton;
	
	public bool debugResults;

	private HUDLayers _hudLayers;
	
	protected HUDLayers hudLayers {
		get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD")); }
	}
	
	private Scoring _scoring;
	
	private Scoring scoring {
		get {
			if (_scoring == null) {
				_scoring = Hierarchy.GetComponentWithTag<Scoring>();
			}
			return _scoring;
		}
	}
	
	private CharacterLevelMonitor _levelMonitor;
	
	private CharacterLevelMonitor levelMonitor {
		get {
			if (_levelMonitor == null) {
				_levelMonitor = Hierarchy.GetComponentWithTag<CharacterLevelMonitor>();
			}
			return _levelMonitor;
		}
	}
	
	private void Update () {
		// The debug key U works in the editor only (in play U toggles the cheats); holding it
		// re-arms the flag every frame, so ShowResults restarts on every frame the key is held.
		if (Application.isEditor && Input.GetKey(KeyCode.U)) debugResults = true;
		if (debugResults) {
			ShowResults();
			Debug.LogWarning("Resultscreen Debug Active!!!!");
			debugResults = false;
		}
	}
	
	IEnumerator Start () {
		translator = Localization.GetTranslator();
		// The event subscription waits for localization to report ready, so a ShowResults event
		// cannot fill text through an unready translator.
		yield return Localization.WaitForTranslator();
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
		if (GameSettings.isStandalone) {
			facebookButton.allowSelect = false;
			// In standalone builds the share button is made invisible and cannot be selected.
			facebookButton.SetAlpha(0f);
		}
	}
	
	private void ShowResults () {
		StartCoroutine("DoShowResults");
	}
	
	private IEnumerator DoShowResults () {
		// Nothing appears until waitDuration, 2 seconds by default, has passed.
		Timer t = new Timer(waitDuration, true);
		while (t) {
			yield return null;
		}
		
		hudLayers.FadeLayer(hudLayer, 1f, 0.3f);
		Camera cam = Camera.main;
		MappedVignetting mv = cam.GetComponent<MappedVignetting>();
		mv.FadeStrength(1f, 0.3f);
		
		// One frame passes after the fades start, before the level check and text.
		yield return null;
		
		if (!levelMonitor.playerLeveledUp) {
			// Without a level-up the power-unlocked element is taken out of the list, so
			// FadeSequence never fades it in.
			fadeSequence.Remove(powerUnlockedElement);
		}
		
		// The bonus text always shows 50, whatever happened in the round.
		bonusXPField.SetText("+" + 50 + " " + translator.Translate("_rs_bonusXP"));
		scoreField.SetText(translator.Translate("_score") + " " + scoring.totalScore);
		// Total XP is read from saved data for the current character, so it shows whatever was
		// stored by this point.
		totalXPField.SetText(PlayerSaveData.GetXPForCurrentCharacter() + " " + translator.Translate("_xp"));
		
		yield return StartCoroutine("FadeSequence");
	}
	
	private IEnumerator PulseSpecial () {
		while (true) {
			yield return powerUnlockedOverlay.Fade(1f, 0.5f);
			yield return powerUnlockedOverlay.Fade(0f, 0.5f);
		}
	}
	
	private void OnGameEvent (GameEventType eventType) {
		if (eventType == GameEventType.ShowResults) {
			ShowResults();
		}
	}
	
	private IEnumerator FadeSequence () {
		hudLayers.FadeLayer(hudLayer, 1f, 1f);
		for (int i = 0; i < fadeSequence.Count; i++) {
			FadeSequenceElement fs = fadeSequence[i];
			// Each element's fade is awaited before the next starts, so elements appear strictly
			// in list order.
			yield return fs.Fade(1f);
			if (fs == powerUnlockedElement && levelMonitor.playerLeveledUp) {
				// PulseSpecial loops forever, fading the overlay in and out every half second.
				StartCoroutine("PulseSpecial");
			}
		}
	}
	
	private void OnDestroy () {
		// Unsubscribing keeps the event from holding a handler for this destroyed screen.
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
}
