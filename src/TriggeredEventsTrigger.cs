/*
 * Fires every listed event when a collider enters this object's trigger volume; with
 * triggerOnlyOnce set, entries after the first are ignored.
 */
using UnityEngine;

public class TriggeredEventsTrigger : MonoBehaviour
{
	public TriggeredEvent[] eventsToTrigger;
	
	public bool triggerOnlyOnce = true;
	
	private bool _triggered;
	
	void OnTriggerEnter (Collider other)
	{
		if (triggerOnlyOnce && _triggered) return;
		
		foreach (var eventToTrigger in eventsToTrigger) {
			eventToTrigger.Trigger();
		}
		
		_triggered = true;
	}
}
