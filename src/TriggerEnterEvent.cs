/*
 * After activation, the first collider entering this trigger fires every listed event; earlier and
 * later entries are ignored.
 */
using UnityEngine;

public class TriggerEnterEvent : AttackWaveEvent
{
    public TriggeredEvent[] eventsToTrigger = null;

    private bool triggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (!activated || triggered)
            return;

        foreach (var evt in eventsToTrigger)
            evt.Trigger();

        triggered = true;
    }
}
