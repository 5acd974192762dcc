using UnityEngine;

public class PlayerTargetingCrosshairDisplay : PlayerTargetingDisplay
{
	public GameObject crosshairPrefab;
	public string targetLimb = "Torso";
	
	Crosshair currentCrosshair;
	
	/// <summary>
	/// Replaces the crosshair: the old one is destroyed, and for a non-null target a new prefab
	/// instance is aimed at the target's limb and repositioned at once.
	/// </summary>
	public override void SetTarget(Combatant newTarget)
	{
		if( currentCrosshair != null )
		{
			currentCrosshair.Destroy();
		}
		
		if( newTarget != null )
		{
			var go = (GameObject)GameObject.Instantiate( crosshairPrefab );
			currentCrosshair = go.GetComponentInChildren<Crosshair>();
			currentCrosshair.target = TargetFromCombatant(newTarget);
			currentCrosshair.Reposition();
		}
	}
	
	/// <summary>
	/// Falls back to the combatant's own transform when there is no LimbLookup or it has no limb
	/// named targetLimb.
	/// </summary>
	Transform TargetFromCombatant(Combatant c)
	{
		var lookup = c.GetComponentInChildren<LimbLookup>();
		if( lookup == null )
		{
			return c.transform;
		}
		
		var limb = lookup.GetLimb(targetLimb);
		if( limb == null )
		{
			limb = c.transform;
		}
		
		return limb;
	}
}
