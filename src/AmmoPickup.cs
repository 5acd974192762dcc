using UnityEngine;

public class AmmoPickup : TriggerAction {

	public AmmoAmout[] giveAmmo = new AmmoAmout[0];
	
	[System.Serializable]
	public class AmmoAmout {
		public AmmoType ammoType;
		public int amount;
	}
	
	protected override void OnTrigger (Collider c) {
		// There is no null check on the storage, unlike the mana pickup.
		var storage = c.GetComponentInChildren<AmmoStorage>();
		AddAmmo(storage);
		// The pickup is consumed by any collider, even one that received nothing.
		Destroy(gameObject);
	}
	
	void AddAmmo(AmmoStorage storage) {
		foreach (var a in giveAmmo) {
			storage.AddAmmo(a.ammoType, a.amount);
		}
	}
}
