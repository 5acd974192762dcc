/*
 * Sends a single wave-finished analytics event with its label, and ignores any later triggers of
 * the same instance.
 */
using UnityEngine;

public class AnalyticsWaveEndedEvent : TriggeredEvent 
{
	public string waveLabel = "Wave X";
	public bool triggerd { get; private set; }
	
	public override void Trigger()
	{
		if (triggerd) return;
		triggerd = true;
		GoogleAnalytics.LogEvent(GoogleAnalytics.Action.WAVE_FINISH, waveLabel);
	}
}
