/*
 * Spawns pickup orbs when the player kills something. On each death event with a Player-type
 * damager, it checks the player's health fraction against lowHealthVal. For every SpawnSet it then
 * draws a count from the standard or the low-health range and instantiates that many pickups at
 * the centre of a collider under the victim. The spawned orbs have moveAuto turned off, so they
 * wait instead of homing.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbSpawnManager : MonoBehaviour
{
	[System.Serializable]
	public class SpawnSet
	{
		public GameObject pickup;
		
		public int standardPickupMin;
		public int standardPickupMax;
		
		public int lowHealthPickupMin;
		public int lowHealthPickupMax;
	}
	
	public List<SpawnSet> orbs;
	
	public float lowHealthVal = 0.2f;
	
	bool playerLowHealth;
	
	void Start()
	{
		GameEvents.deathEvent.Subscribe(CheckDeath);
	}

	public void CheckDeath(DamageInfo damageInfo)
	{
		Combatant damager = damageInfo.damager;
		
		if(damager == null)
		{
			return;
		}
		
		if(damager.combatantType != CombatantType.Player)
		{
			return;	
		}
		
		float health = damager.health;
		// Example: 15 of 100 health gives 0.15, which is at or below 0.2, so the low-health ranges
		// apply.
		float healthPercent = health/damager.maxHealth;
		
		if(healthPercent <= lowHealthVal)
		{
			playerLowHealth = true;
		}
		else
		{
			playerLowHealth = false;
		}
		
		DoSpawn(damageInfo.victim.gameObject);
	}

	void DoSpawn(GameObject victim)
	{
		int pickupNum = 0;
		
		foreach(SpawnSet set in orbs)
		{
			if(!playerLowHealth)
			{
				// Integer Random.Range excludes the maximum: min 2 and max 5 yield 2, 3 or 4.
				pickupNum = Random.Range(set.standardPickupMin, set.standardPickupMax);
			}
			else if(playerLowHealth)
			{
				pickupNum = Random.Range(set.lowHealthPickupMin, set.lowHealthPickupMax);
			}
		
			Vector3 spawnPos = victim.GetComponentInChildren<Collider>().bounds.center;

		
			for(int i = 0; i < pickupNum; i++)
			{
				GameObject ob = (GameObject)Instantiate(set.pickup, spawnPos, victim.transform.rotation);
				OrbMove orbMove = ob.GetComponent<OrbMove>();
				// Set before OrbMove.Start runs (Start comes later, before the first frame
				// update), so DoOrbMove sees it.
				orbMove.moveAuto = false;
			}
		}
	}
}
