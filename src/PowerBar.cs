/*
 * Shows the first starting-ammo entry of the player's AmmoStorage as ammo/maxAmmo. It draws the
 * bar once in Start, then redraws it each frame the value differs from the last one drawn.
 */
using UnityEngine;
using System.Collections;

public class PowerBar : HUDBar {
	
	AmmoStorage _ammoStorage;
	AmmoStorage ammoStorage{
		get {
			if (_ammoStorage == null){
				GameObject playerCharacter = GameObject.FindWithTag("PlayerCharacter");
				_ammoStorage = playerCharacter.GetComponentInChildren<AmmoStorage>();
			}
			return _ammoStorage;
		}
	}
	float currentPower;
	
	protected override void Start ()
	{
		base.Start();
		// Entry 0 is read directly, so the storage needs at least one starting-ammo entry.
		UpdatePowerProgress(ammoStorage.startingAmmo[0].ammo, ammoStorage.startingAmmo[0].maxAmmo);
		StartCoroutine(UpdatePower());
	}
	
	IEnumerator UpdatePower(){
		while (true){
			if (ammoStorage.startingAmmo[0].ammo != currentPower){
				UpdatePowerProgress(ammoStorage.startingAmmo[0].ammo, ammoStorage.startingAmmo[0].maxAmmo);	
			}
			yield return null;
		}
	}
	
	void UpdatePowerProgress(float power, float maxPower){
		currentPower = power;
		UpdateProgress(power/maxPower);
	}
}
