/*
 * When triggered, tells the assigned notification timer to skip its delay.
 */
using UnityEngine;

public class TriggeredSkipNotificationDelay : TriggeredEvent
{
	public HUDNotificationTimer notificationTimer;
	
	public override void Trigger()
	{
		notificationTimer.SkipDelay();
	}
}
