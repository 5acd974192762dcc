/// <summary>
/// Fires every listed event as soon as the event is activated, once per Activate call.
/// </summary>
public class AWE_TriggerEventsWhenActivated : AttackWaveEvent
{
    public TriggeredEvent[] eventsToTrigger = null;

    public override void OnActivate()
    {
        foreach (var eventToTrigger in eventsToTrigger)
        {
            eventToTrigger.Trigger();
        }
    }
}
