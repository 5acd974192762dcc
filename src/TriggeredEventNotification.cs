/*
 * When Trigger is called, looks up the tagged HUDNotifications and, if one is found, waits
 * displayAfter seconds and shows screens at the given priority, with killLowerPrio passed along.
 */
using System.Collections;
using UnityEngine;

public class TriggeredEventNotification : TriggeredEvent {

	HUDNotifications _notifications;
	
	private HUDNotifications notifications {
		get {
			// The cast to object makes ?? test for a plain null reference; a found component is
			// cached, and a failed lookup is tried again on the next access.
			return _notifications = ((object)_notifications ?? Hierarchy.GetComponentWithTag<HUDNotifications>()) as HUDNotifications;
		}
	}
	
	public int priority;	
	public float displayAfter;
	public bool killLowerPrio;
	
	public NotificiationInfo[] screens;
	
	public override void Trigger ()
	{
		if (notifications != null) {
			StartCoroutine(DoNotify());
		}
	}
	
	IEnumerator DoNotify() {
		yield return new WaitForSeconds(displayAfter);
		notifications.DisplayNotification(priority, killLowerPrio, screens);
	}
}
