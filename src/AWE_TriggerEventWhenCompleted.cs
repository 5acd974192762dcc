/*
 * Fires every listed event whenever a monitored wave reports Completed, so with several monitored
 * waves the list fires once per completing wave; Deactivate doesn't unsubscribe this handler.
 */
using UnityEngine;

public class AWE_TriggerEventWhenCompleted : AttackWaveEvent
{
    public TriggeredEvent[] eventsToTrigger = null;
	
    public override void OnWaveStateChanged(AttackWave.AttackWaveState newState)
    {
        if (newState == AttackWave.AttackWaveState.Completed)
        {
            foreach (var eventToTrigger in eventsToTrigger)
            {
                eventToTrigger.Trigger();
            }
        }
    }
}
