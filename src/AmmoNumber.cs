using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoNumber : HUDNumber{
	
	public AmmoType ammoType;
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		StartCoroutine(PollAmmo());
	}
	
	/// <summary>
	/// Polls every frame and sums ammo of the given type across all player storages.
	/// </summary>
	IEnumerator PollAmmo(){
		// The storage list is built once, so storages added later are not counted; a storage
		// holding this ammo type counts even while it is empty.
		IEnumerable<AmmoStorage> storages = GetStorages(ammoType);
		while (true){
			int ammo = 0;
			foreach(AmmoStorage ams in storages){
				ammo += ams.GetAmmo(ammoType);
			}
			UpdateNumber(ammo);
			yield return null;
		}
	}
	
	IEnumerable<AmmoStorage> GetStorages(AmmoType ammo){
		// Walks backwards so RemoveAt does not shift entries still to be checked.
		List<AmmoStorage> storages = Hierarchy.GetComponentsWithTag<AmmoStorage>("PlayerCharacter");
		for (int i = storages.Count-1; i >= 0; i--){
			AmmoStorage ams = storages[i];
			if (ams.GetMax(ammo) <= 0){
				storages.RemoveAt(i);	
			}
		}
		return storages;
	}
	
	
}
