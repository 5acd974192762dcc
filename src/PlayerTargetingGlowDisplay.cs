using UnityEngine;
using System.Collections.Generic;

public class PlayerTargetingGlowDisplay : PlayerTargetingDisplay
{
	public Material[] targetMaterials;
	Dictionary<Renderer, Material[]> backupMaterials = new Dictionary<Renderer, Material[]>();
	
	public override void SetTarget(Combatant newTarget)
	{
		// Puts back the materials saved from the previous target before any swap.
		foreach(var original in backupMaterials)
		{
			original.Key.materials = original.Value;
		}
		
		backupMaterials.Clear();
		
		if( newTarget != null )
		{
			var renderers = newTarget.GetComponentsInChildren<Renderer>();
			foreach(var renderer in renderers)
			{
				// Only renderers tagged MaterialSwapRenderer get the target materials; their own
				// arrays are kept in the dictionary for the next call.
				if( renderer.tag != "MaterialSwapRenderer" ) continue;
				
				backupMaterials.Add( renderer, renderer.materials );
				renderer.materials = targetMaterials;
			}
		}
	}
	
}
