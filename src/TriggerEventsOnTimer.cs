/*
 * When triggered, waits triggerTime seconds on a Timer, then triggers every listed event in order;
 * each Trigger call starts its own separate wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerEventsOnTimer : TriggeredEvent
{
	public List<TriggeredEvent> eventsToTrigger;
	
	public float triggerTime = 1.0f;
	
	public override void Trigger ()
	{
		StartCoroutine("WaitAndTrigger");
	}
	
	IEnumerator WaitAndTrigger()
	{
		var t = new Timer(triggerTime);
		while (t)
			yield return null;
		
		foreach (var te in eventsToTrigger)
			te.Trigger();
	}
}
