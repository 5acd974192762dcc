/*
 * Same display as the event-driven notification, but started by a collider entering this trigger.
 * It uses the inherited delay and triggerOnce before the extra displayAfter wait.
 */
using System.Collections;
using UnityEngine;

public class TriggeredNotification : TriggerAction {

	HUDNotifications _notifications;
	
	private HUDNotifications notifications {
		get {
			// Caches the tagged HUDNotifications on first success and tries the lookup again while
			// none is found.
			return _notifications = ((object)_notifications ?? Hierarchy.GetComponentWithTag<HUDNotifications>()) as HUDNotifications;
		}
	}
	
	public int priority;	
	public float displayAfter;
	public bool killLowerPrio;
	
	public NotificiationInfo[] screens;
	
	protected override void OnTrigger (UnityEngine.Collider c) {
		if (notifications != null) {
			StartCoroutine(DoNotify());
		}
	}
	
	IEnumerator DoNotify() {
		yield return new WaitForSeconds(displayAfter);
		// notifications is read again here, after the wait.
		notifications.DisplayNotification(priority, killLowerPrio, screens);
	}
}
