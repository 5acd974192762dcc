/*
 * Turns the Facebook posting events into notifications and post button state: dimmed and locked
 * while posting, faded out and locked on success, restored on failure or cancel.
 */
using UnityEngine;

public class FacebookFeedback : MonoBehaviour
{
	public TriggeredEventNotification busyNotification;
	public TriggeredEventNotification successNotification;
	public TriggeredEventNotification failNotification;
	
	public HUDButton skipButton;
	public HUDButton postButton;
	
	void Start()
	{
		// Removed again in OnDestroy so the shared event stops calling this component once it is
		// gone.
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	public void OnGameEvent(GameEventType eventType)
	{
		if( eventType == GameEventType.PostToFacebook )
		{
			busyNotification.Trigger();
			postButton.Fade(0.5f, 0.2f);
			postButton.allowSelect = false;
			return;
		}
		
		if( eventType == GameEventType.FacebookSuccess )
		{
			successNotification.Trigger();
			postButton.Fade(0, 1);
			postButton.allowSelect = false;
			return;
		}
		
		if( eventType == GameEventType.FacebookFail )
		{
			failNotification.Trigger();
			postButton.Fade(1, 0.2f);
			postButton.allowSelect = true;
			return;
		}
		
		// A cancel gets the same response as a failure.
		if( eventType == GameEventType.FacebookCancel )
		{
			failNotification.Trigger();
			postButton.Fade(1, 0.2f);
			postButton.allowSelect = true;
			return;
		}
	}
	
	void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
}
