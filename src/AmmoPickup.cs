using UnityEngine;

public class AmmoPickup : TriggerAction {

	public AmmoAmout[] giveAmmo = new AmmoAmout[0];
	
	[System.Serializable]
	public class AmmoAmout {
		public AmmoType ammoType;
		public int amount;
	}
	
	protected override void OnTrigger (Collider c) {
		// A collider without a storage gets nothing, as with the mana pickup.
		var storage = c.GetComponentInChildren<AmmoStorage>();
		if (storage != null) {
			AddAmmo(storage);
		}
		// The pickup is consumed by any collider, even one that received nothing.
		Destroy(gameObject);
	}
	
	void AddAmmo(AmmoStorage storage) {
		foreach (var a in giveAmmo) {
			storage.AddAmmo(a.ammoType, a.amount);
		}
	}
}
