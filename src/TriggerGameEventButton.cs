using UnityEngine;

public class TriggerGameEventButton : HUDTilingButton 
{
	public GameEventType eventToTrigger = GameEventType.PostToFacebook;
	
	protected override void OnClick()
	{
		GameEvents.OnGameStateEvent(eventToTrigger);
		// Stays locked after the first click until other code sets allowSelect again.
		allowSelect = false;
	}
}
