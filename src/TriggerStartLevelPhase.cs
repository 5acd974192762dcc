/*
 * When triggered, activates the phase with itself as the caller, but only if the phase is neither
 * running nor completed; otherwise it logs a warning.
 */
using UnityEngine;

public class TriggerStartLevelPhase : TriggeredEvent
{
	public LevelPhase phaseToStart;
	
	public override void Trigger()
	{
		if (!phaseToStart.running && !phaseToStart.completed)
			phaseToStart.ActivatePhase(this);
		else
			Debug.LogWarning("WARNING: Trying to activate phase '" + phaseToStart.gameObject.name + "', but it either already running or completed!");
	}
}
