/*
 * After level initialization plus displayAfter seconds, hands its configured screens to the tagged
 * HUDNotifications with its priority and preemption flag. SkipDelay hands them over at once
 * instead and stops the delayed path. The completed flag keeps this component from sending the
 * screens twice.
 */
using System.Collections;
using UnityEngine;

public class HUDNotificationTimer : MonoBehaviour
{
    public float displayAfter = 1;
    public bool killLowerPriorities = false;
    public int priority;
    public NotificiationInfo[] screens;

    bool completed = false;

    HUDNotifications _notifications;
    /// <summary>
    /// The lookup result is cached; a null result is looked up again on the next access.
    /// </summary>
    HUDNotifications notifications { get { return _notifications = _notifications ?? Hierarchy.GetComponentWithTag<HUDNotifications>();    } }

    void Start() {
        // With no screens nothing is scheduled, though SkipDelay still sends the empty array.
        if (screens != null && screens.Length > 0) StartCoroutine("DisplayScreens", displayAfter);
    }

    public void SkipDelay() {
        if (!completed) {
            // Stopping by name works because Start launched the coroutine with the same string.
            StopCoroutine("DisplayScreens");
            completed = true;
            if (notifications != null) {
                notifications.DisplayNotification(priority, killLowerPriorities, screens);
            }
        }
    }
    
    IEnumerator DisplayScreens(float after) {
        yield return LevelInitialization.WaitUntilReady();
        yield return new WaitForSeconds(after);
        completed = true;
        if (notifications != null) {
            notifications.DisplayNotification(priority, killLowerPriorities, screens);
        }
    }
}
