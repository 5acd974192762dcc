/*
 * Subscribes to game state events on Start; when the chosen event type arrives, it triggers every
 * listed event. With triggerOnce set, it unsubscribes after the first match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TriggeredEventOnGameEvent : TriggeredEvent
{
	public GameEventType gameEventToListenTo;
	public List<TriggeredEvent> eventsToTrigger = new List<TriggeredEvent>();
	public bool triggerOnce = true;
	
	void Start ()
	{
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	public void OnGameEvent(GameEventType eventType)
	{
		if (eventType != gameEventToListenTo) return;
		Trigger();	
		if (triggerOnce) GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
	/// <summary>
	/// Unsubscribing again on destroy stops later events from calling a destroyed component, even
	/// when triggerOnce is off.
	/// </summary>
	void OnDestroy ()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
	public override void Trigger()
	{
		foreach (var eventToTrigger in eventsToTrigger)
			eventToTrigger.Trigger();
	}
}
