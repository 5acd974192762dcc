using UnityEngine;

/// <summary>
/// A TriggeredEvent whose Trigger performs no action.
/// </summary>
public class TriggeredDisallowPlayerInput : TriggeredEvent
{
	public override void Trigger()
	{

	}
}
