/*
 * WeaponInfo holds the HUD textures for one weapon and reads its ammo state from the weapon's
 * AmmoStorage. WeaponDisplayInfo gives every entry the CharacterCombatController found in its
 * parents during Awake. isSelected throws until that has happened. The ammo properties throw
 * unless the weapon is linked and ammo-based, so callers should check usesAmmo first.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponInfo {
	
	public WeaponDescription weapon;
	public int weaponIndex;
	public Texture2D selectedTexture;
	public Texture2D deselectedTexture;
	public Texture2D numberTexture;
	public Texture2D weaponTexture;
	public Texture2D ammoTexture;
	public Texture2D maskTexture;
	public Texture2D ammoUsageTexture;
	public Texture2D numberSheet;
	
	public CharacterCombatController combatController { get; set; }
	
	public bool usesAmmo {
		get {
			if (weapon == null) {
				// An unlinked weapon throws rather than counting as not using ammo.
				throw new Exception("Weapon not linked in");
			}
			
			return weapon is AmmoBasedWeaponDescription;
		}
	}
	
	/// <summary>
	/// Shared guard for every ammo property below; it throws for a missing weapon or one without
	/// ammo.
	/// </summary>
	AmmoBasedWeaponDescription weaponWithAmmo {
		get {
			if (weapon == null) {
				throw new Exception("Weapon not linked in");
			}
			
			var w = weapon as AmmoBasedWeaponDescription;
			if (w == null) {
				throw new Exception("Weapon doesnt use ammo");
			}
			
			return w;
		}
	}
	
	public AmmoType ammoType {
		get {
			return weaponWithAmmo.ammoType;
		}
	}
	
	public int ammoCost {
		get {
			return weaponWithAmmo.costPerAttack;
		}
	}
	
	/// <summary>
	/// The count is read live from the weapon's storage for its ammo type.
	/// </summary>
	public int currentAmmo {
		get {
			return weaponWithAmmo.ammoStorage.GetAmmo(ammoType);
		}
	}
	
	public int maxAmmo {
		get {
			return weaponWithAmmo.ammoStorage.GetMax(ammoType);
		}
	}
	
	/// <summary>
	/// Fraction of a full store, clamped to 0..1; for example, 15 of 60 gives 0.25.
	/// </summary>
	public float ammoProgress {
		get {
			return Mathf.Clamp01((float)currentAmmo/(float)maxAmmo);
		}
	}
	
	/// <summary>
	/// Share of the maximum that one attack costs; for example, a cost of 20 with a maximum of 60
	/// gives about 0.33.
	/// </summary>
	public float ammoRequirementPercentage {
		get {
			return  Mathf.Clamp01((float)ammoCost/(float)maxAmmo);
		}
	}
	
	public bool isSelected {
		get {
			if (combatController == null) {
				throw new Exception("Not initialized yet");
			}
			
			// Also true whenever the weapon's showCantSelectEffect is set, whatever weapon is
			// current.
			return combatController.currentWeapon == weapon || weapon.showCantSelectEffect;
		}
	}
	
}

public class WeaponDisplayInfo : MonoBehaviour {
	
	private CharacterCombatController _combatController;

	CharacterCombatController combatController {
		get {
			// Searches the parents on first use and caches a found controller through the object
			// cast, so the null check is a plain reference test.
			return _combatController = ((object)_combatController ?? Hierarchy.GetComponentInParents<CharacterCombatController> (transform)) as CharacterCombatController;
		}
	}
	
	public WeaponInfo[] weapons;
	
	void Awake() {
		foreach(var w in weapons) {
			// Every entry shares the same controller.
			w.combatController = combatController;
		}
	}

}
