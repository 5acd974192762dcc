/*
 * When triggered, raises the CompleteLevel game state event.
 */
using UnityEngine;

public class TriggeredKillAllRemaining : TriggeredEvent
{
	public override void Trigger()
	{
		GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
	}
}
