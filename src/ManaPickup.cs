/*
 * When a collider enters, after the inherited delay, adds addMana of the Mana ammo type to any
 * AmmoStorage under it, then destroys the pickup.
 */
using UnityEngine;

public class ManaPickup : TriggerAction {

	public int addMana = 10;

	protected override void OnTrigger (Collider c) {
		AddMana(c.gameObject);
		Destroy(gameObject);
	}
	
	void AddMana(GameObject go) {
		var storage = go.GetComponentInChildren<AmmoStorage>();
		if (storage != null) {
			storage.AddAmmo(AmmoType.Mana, addMana);
		}
	}
}
