/*
 * Once activated, checks every second whether any object tagged Chimera remains. When none does,
 * it fires each listed event, stops checking and deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class AWE_MonitorHowManyChimerasArePresent : AttackWaveEvent
{
	public List<TriggeredEvent> eventsToTriggerWhenThereAreNoMoreChimerasInTheScene = new List<TriggeredEvent>();

    public override void OnActivate()
    {
		// The check is scheduled by method name, first one second after activation; only the
		// matching CancelInvoke below stops it, as Deactivate doesn't.
		InvokeRepeating("MonitorNumberOfChimeras", 1f, 1f);
    }

	private void MonitorNumberOfChimeras ()
	{
		var chimeras = GameObject.FindGameObjectsWithTag("Chimera");
		
		// All chimeras neutralized, wooaaaah!
		if (chimeras.Length == 0)
		{
			// Custom events
			foreach (var te in eventsToTriggerWhenThereAreNoMoreChimerasInTheScene)
			{
				te.Trigger();
			}
			
			// End monitoring
			CancelInvoke("MonitorNumberOfChimeras");
			Deactivate();
		}
	}
}
