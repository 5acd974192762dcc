/*
 * When triggered, marks the assigned level phase as completed.
 */
using UnityEngine;

public class TriggerCompleteLevelPhase : TriggeredEvent
{
	public LevelPhase phaseToComplete;
	
	public override void Trigger()
	{
		phaseToComplete.completed = true;
	}
}
