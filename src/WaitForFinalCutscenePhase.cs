/*
 * Registers itself with the cutscene manager on activation and fires eventsOnActivate; on
 * completion it removes that registration and fires eventsOnComplete.
 */
using UnityEngine;

public class WaitForFinalCutscenePhase : LevelPhase
{
	public TriggeredEvent[] eventsOnActivate;
	public TriggeredEvent[] eventsOnComplete;
	
    public override void OnActivate()
    {
		cutsceneManager.AddCutscene(this);

        foreach (var evt in eventsOnActivate)
            evt.Trigger();
    }

    public override void OnCompleted()
    {
        cutsceneManager.RemoveCutscene(this);

        foreach (var evt in eventsOnComplete)
            evt.Trigger();
    }
}
