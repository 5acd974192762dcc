/*
 * Sets a checkpoint the first time a collider enters this trigger. It points the player spawner at
 * respawnPosition and makes pickupRespawnGroup the PickupManager's current group, whose pickups
 * are reset when the player respawns. Later entries are ignored.
 */
using UnityEngine;

public class RespawnTrigger : MonoBehaviour 
{
	public PlayerSpawner playerSpawner;
	
	PickupManager _pickupManager;
	PickupManager pickupManager
	{
		get
		{
			if (_pickupManager == null)
			{
				_pickupManager = Hierarchy.GetComponentWithTag<PickupManager>();
			}
			return _pickupManager;
		}
	}
	
	public PickupRespawnGroup pickupRespawnGroup;
	public Transform respawnPosition;
	
	bool triggered;
	
	void OnTriggerEnter(Collider other)
	{
		if (triggered)
		{
			return;
		}
		// Any collider's entry counts; only the first one sets the checkpoint.
		playerSpawner.spawnPoint = respawnPosition;
		pickupManager.currentPickupRespawnGroup = pickupRespawnGroup;
		triggered = true;
	}
}
