/*
 * Moves the object tagged Cyclops to pos, or logs a warning if none exists, then broadcasts
 * OnNavmeshTeleport with the new position to it and its children.
 */
using UnityEngine;

public class TriggeredRepositionCyclops : TriggeredEvent
{
	public Transform pos;
	
	public override void Trigger()
	{
		var cyclops = GameObject.FindGameObjectWithTag("Cyclops");
		if (cyclops == null) {
			Debug.LogWarning("Cyclops not found!");
			return;	
		}
			
		var cyclopsT = cyclops.transform;
		cyclopsT.position = pos.position;
		cyclopsT.rotation = pos.rotation;
		
		cyclops.BroadcastMessage("OnNavmeshTeleport", pos.position);
	}
}
