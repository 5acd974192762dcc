/*
 * Fires every listed event once the inherited kill or damage requirement is reached and the event
 * deactivates.
 */
using UnityEngine;

public class AWE_TriggerEventsWhenNumberKilled : AttackWaveEventPercentKilled
{
    public TriggeredEvent[] eventsToTrigger = null;

    public override void OnCompleted()
    {
        foreach (var eventToTrigger in eventsToTrigger)
        {
            eventToTrigger.Trigger();
        }
    }
}
