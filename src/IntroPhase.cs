/*
 * Intro phase. Activation plays the camera pan inside a cutscene, then triggers the completion
 * events, ends the cutscene and marks the phase completed, which unlocks the following phases.
 */
using UnityEngine;
using System.Collections;

public class IntroPhase : LevelPhase
{
    public CameraPanSequence panSequence;
    public TriggeredEvent[] eventsOnActivate;
    public TriggeredEvent[] eventsOnComplete;

    public override void OnActivate()
    {
        // StartCoroutine runs StartPlay up to its first yield at once, so the pan and
        // StartCutScene come before eventsOnActivate.
        StartCoroutine("StartPlay");

        foreach (var evt in eventsOnActivate)
            evt.Trigger();
    }

    IEnumerator StartPlay()
    {
		panSequence.Play();
		
		// Alert level about cutscene
		GameEvents.OnGameStateEvent(GameEventType.StartCutScene);

        // WAIT
        yield return panSequence.WaitUntilReady();

        // Fire off events on complete
        foreach (var te in eventsOnComplete)
            te.Trigger();
		
		GameEvents.OnGameStateEvent(GameEventType.EndCutScene);
		
		// Intro done!
        completed = true;
    }
}
