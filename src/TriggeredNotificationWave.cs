/*
 * When triggered, and only if a HUDNotifications component is found by tag, waits displayAfter
 * seconds, then passes priority, killLowerPrio and the screens to DisplayNotification. The
 * component lookup is cached after it first succeeds.
 */
using UnityEngine;
using System.Collections;

public class TriggeredNotificationWave : TriggeredEvent
{
	private HUDNotifications _notifications;
	private HUDNotifications notifications {
		get { return _notifications ?? (_notifications = Hierarchy.GetComponentWithTag<HUDNotifications>()); }
	}
	
	public int priority;
	public float displayAfter;
	public bool killLowerPrio;
	public NotificiationInfo[] screens;
	
	public override void Trigger()
	{
		if (notifications != null)
			StartCoroutine(DoNotify());
	}
	
	IEnumerator DoNotify ()
	{
		yield return new WaitForSeconds(displayAfter);
		notifications.DisplayNotification(priority, killLowerPrio, screens);
	}
}
