/*
 * When triggered, points the player spawner at respawnPosition and makes pickupRespawnGroup the
 * pickup manager's current respawn group; the manager is found by tag on first use and then
 * cached.
 */
using UnityEngine;

public class TriggeredRespawnTrigger : TriggeredEvent
{
	public PlayerSpawner playerSpawner;
	
	private PickupManager _pickupManager = null;
	private PickupManager pickupManager
	{
		get {
			if (_pickupManager == null)
				_pickupManager = Hierarchy.GetComponentWithTag<PickupManager>();
			return _pickupManager;
		}
	}
	
	public PickupRespawnGroup pickupRespawnGroup = null;
	public Transform respawnPosition = null;
	
	private bool triggered = false;
	
	public override void Trigger()
	{
		if (triggered) return;		
		
		playerSpawner.spawnPoint = respawnPosition;
		pickupManager.currentPickupRespawnGroup = pickupRespawnGroup;
	}
}
