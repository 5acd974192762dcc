/*
 * When a collider enters, after the inherited delay, adds addHealth to the first CharacterStatus
 * found under it and destroys the pickup.
 */
using UnityEngine;

public class HealthPickup : TriggerAction {

	public float addHealth = 10f;
	
	protected override void OnTrigger (Collider c) {
		// Destroy is deferred to the end of the frame, so the base class still marks this trigger
		// as fired after OnTrigger returns.
		AddHealth(c.gameObject);
		Destroy(gameObject);
	}
	
	void AddHealth(GameObject go) {
		var status = go.GetComponentInChildren<CharacterStatus>();
		if (status != null) {
			status.AddHealth(addHealth);
		}
	}
	
}
