/*
 * When triggered, fades the named HUD layer to targetAlpha over 0.2 seconds; the HUDLayers
 * component is found by the HUD tag on first use and then cached.
 */
using UnityEngine;

public class TriggerHudFade : TriggeredEvent
{
	private HUDLayers _hudLayers;
	protected HUDLayers hudLayers { get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD")); } }
	
	public string targetLayer = string.Empty;
	public float targetAlpha = 1f;
	
	public override void Trigger()
	{
		ChangeAlpha(targetAlpha);
	}
	
	void ChangeAlpha (float targAlpha)
	{
		hudLayers.FadeLayer(targetLayer, targAlpha, 0.2f);
	}
}
