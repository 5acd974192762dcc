/*
 * A TriggeredEvent whose Trigger performs no action.
 */
using UnityEngine;

public class TriggeredAllowPlayerInput: TriggeredEvent
{
	public override void Trigger()
	{

	}
}
