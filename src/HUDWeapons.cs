/*
 * Builds and drives one weapon slot on the HUD. Start creates the background, weapon and number
 * icons, then adds either two mana bars or an ammo number with a text element, depending on the
 * weapon's ammo type. Each frame, Update picks the background for the selected state, refreshes
 * the ammo readout and dims the slot when the weapon cannot fire. The weapon is found on first use
 * through the active player's WeaponDisplayInfo, and Reset clears these caches.
 */
using System;
using UnityEngine;

public class HUDWeaponIcon : HUDElement, IResettable {
	
	/// <summary>
	/// Matched against WeaponInfo.weaponIndex to pick the weapon this slot shows.
	/// </summary>
	public int weapon_Identifier;
	
	public HudNumbers hudNumbers;
	public HudIcon hudIcon;
	public HudText hudText;
	
	 
	
	HUDIcon icon_Background;
	HUDIcon icon_Weapon;
	HUDIcon icon_Number;
	HUDBar bar_Ammo;
	HUDBar bar_AmmoRq;
	HUDText text_Ammo;
	HUDNumber number_Ammo;
	
	private WeaponDisplayInfo _weaponDisplayInfo;
	private PlayerSpawner _playerSpawner;
	private PlayerSpawner playerSpawner
	{
		get {
			if (_playerSpawner == null){
				_playerSpawner = Hierarchy.GetComponentWithTag<PlayerSpawner>();
			}
			return _playerSpawner;
		}
	}
	
	private WeaponDisplayInfo weaponDisplayInfo{
		get {
			if (_weaponDisplayInfo == null){
				_weaponDisplayInfo = playerSpawner.activePlayer.GetComponentInChildren<WeaponDisplayInfo>();	
			}
			return _weaponDisplayInfo;
		}
	}
	
	private WeaponInfo _weapon;
	private WeaponInfo weapon{
		get {
			// If no weapon has a matching index, _weapon stays null and the search runs again on
			// every access.
			if (_weapon == null){
				foreach (WeaponInfo weapon in weaponDisplayInfo.weapons)
				{
					if (weapon.weaponIndex == weapon_Identifier){
						_weapon = weapon;
						break;
					}
				}
			}
			return _weapon;
		}
	}
	
	/// <summary>
	/// Only the caches are cleared; the generated bars, number and text are not rebuilt, so a new
	/// weapon's ammo type does not change which of them exist.
	/// </summary>
	public void Reset(){
		_weapon = null;
		_weaponDisplayInfo = null;	
	}
	
	
	/// <summary>
	/// GenerateIcons runs before base.Start because UpdateAlpha uses the three icons without null
	/// checks.
	/// </summary>
	protected override void Start ()
	{
		GenerateIcons();
		base.Start ();
	}
	
	
	void GenerateIcons(){
		// Depth values order the pieces: background 0.1, requirement bar 0.94, ammo bar 0.95,
		// weapon 0.96, number 1.
		icon_Background = HUDUtils.CreateHUDIcon(gameObject, hudIcon.element_Background, 0.1f);
		icon_Weapon = HUDUtils.CreateHUDIcon(gameObject, hudIcon.element_Weapon, 0.96f);
		icon_Number = HUDUtils.CreateHUDIcon(gameObject, hudIcon.element_Number, 1f);
		// Mana weapons get one bar for the current ammo and one for the ammo requirement, sharing
		// the weapon's mask; the null checks keep repeat calls from adding duplicates.
		if (weapon.usesAmmo && weapon.ammoType == AmmoType.Mana){
			if (bar_Ammo == null){
				bar_Ammo = gameObject.AddComponent<HUDBar>();
				bar_Ammo.foreground = weapon.ammoTexture;
				bar_Ammo.mask = weapon.maskTexture;
				bar_Ammo.blendSize = .1f;
				bar_Ammo.depth = .95f;
				bar_Ammo.element2D = hudIcon.element_Ammo;
			}
			
			if (bar_AmmoRq == null){
				bar_AmmoRq = gameObject.AddComponent<HUDBar>();
				bar_AmmoRq.foreground = weapon.ammoUsageTexture;
				bar_AmmoRq.mask = weapon.maskTexture;
				bar_AmmoRq.blendSize = 0f;
				bar_AmmoRq.depth = .94f;
				bar_AmmoRq.element2D = hudIcon.element_AmmoRequirement;
			}
			
		}
		// Other ammo weapons get a number for the current ammo plus a text element, both set up
		// from the serialized settings.
		if (weapon.usesAmmo && weapon.ammoType != AmmoType.Mana){
			number_Ammo = gameObject.AddComponent<HUDNumber>();
			number_Ammo.element2D = hudIcon.element_Ammo;
			number_Ammo.fontSheet = weapon.numberSheet;
			number_Ammo.spacingOffset = hudNumbers.spacingOffset;
			number_Ammo.beginNumber = hudNumbers.beginNumber;
			number_Ammo.horCount = hudNumbers.horCount;
			number_Ammo.verCount = hudNumbers.verCount;
			number_Ammo.hideAccces = hudNumbers.hideAcces;
			number_Ammo.align = hudNumbers.align;
			
			text_Ammo = gameObject.AddComponent<HUDText>();
			text_Ammo.element2D = hudIcon.element_Text;
			text_Ammo.maxLines = hudText.maxLines;
			text_Ammo.startText = hudText.startText;
			text_Ammo.horAlign = hudText.alignment;
			text_Ammo.font = hudText.font;
			text_Ammo.quality = hudText.quality;
			text_Ammo.textColor = hudText.textColor;
			text_Ammo.shadowColor = hudText.shadowColor;
			text_Ammo.useDropShadows = hudText.useDropShadows;
			text_Ammo.depth = hudText.depth;
		}
	}
	
	void Update () {
		IconTextureUpdate();
		AmmoUpdate();
		IconAlphaUpdate();
	}
	
	void IconTextureUpdate(){
		if (weapon.isSelected){
			icon_Background.texture = weapon.selectedTexture;	
		}else{
			icon_Background.texture = weapon.deselectedTexture;
		}
		// The weapon and number textures are set only while still empty, so after the first frame
		// they are no longer read from the weapon.
		if (icon_Weapon.texture == null){
			icon_Weapon.texture = weapon.weaponTexture;
		}
		
		if (icon_Number.texture == null){
		  icon_Number.texture = weapon.numberTexture;
		}
	}
	
	/// <summary>
	/// For weapons that are not mana weapons, bar_Ammo and bar_AmmoRq are never created, so they
	/// are only emptied when they exist.
	/// </summary>
	void AmmoUpdate(){
		// An unavailable weapon shows empty bars or a zero count.
		if (!weapon.weapon.availableForLevel){
			if (bar_Ammo != null){
				bar_Ammo.UpdateProgress(0);	
				bar_AmmoRq.UpdateProgress(0);	
			}
			if (number_Ammo != null){
				number_Ammo.UpdateNumber(0);	
			}
		}else{
			// A mana weapon's bars take ammoProgress and ammoRequirementPercentage; otherwise the
			// number shows currentAmmo.
			if (bar_Ammo != null && weapon.ammoType == AmmoType.Mana){
				bar_Ammo.UpdateProgress(weapon.ammoProgress);
				bar_AmmoRq.UpdateProgress(weapon.ammoRequirementPercentage);
			} else if (number_Ammo != null){
				number_Ammo.UpdateNumber(weapon.currentAmmo);	
			}
		}
	}
	
	/// <summary>
	/// Dims only ammo-using weapons: unavailableAlpha when ammo is below the cost or the weapon is
	/// unavailable, otherwise availableAlpha, each scaled by visualAlpha. For example, 0.5 × 0.8
	/// gives 0.4. The bars keep the alpha set by UpdateAlpha.
	/// </summary>
	void IconAlphaUpdate(){
		if (weapon.usesAmmo){
			if (weapon.currentAmmo < weapon.ammoCost || !weapon.weapon.availableForLevel){
				icon_Weapon.alpha =  hudIcon.unavailableAlpha * visualAlpha;
				icon_Background.alpha =  hudIcon.unavailableAlpha * visualAlpha;
				icon_Number.alpha =  hudIcon.unavailableAlpha * visualAlpha;
				if (text_Ammo != null){
					text_Ammo.alpha = hudIcon.unavailableAlpha * visualAlpha;	
				}
				if (number_Ammo != null){
					number_Ammo.alpha = hudIcon.unavailableAlpha * visualAlpha;	
				}
			}else{
				icon_Weapon.alpha =  hudIcon.availableAlpha * visualAlpha;
				icon_Background.alpha =  hudIcon.availableAlpha * visualAlpha;
				icon_Number.alpha =  hudIcon.availableAlpha * visualAlpha;
				if (text_Ammo != null){
					text_Ammo.alpha = hudIcon.availableAlpha * visualAlpha;	
				}
				if (number_Ammo != null){
					number_Ammo.alpha = hudIcon.availableAlpha * visualAlpha;	
				}
			}
		}
	}
	
	/// <summary>
	/// Sets one alpha on every generated element; the bars, number and text are checked for null
	/// because each weapon creates only one of those groups.
	/// </summary>
	protected override void UpdateAlpha (float alpha)
	{
		icon_Background.alpha = alpha;
		icon_Number.alpha = alpha;
		icon_Weapon.alpha = alpha;
		
		if (bar_Ammo != null){
			bar_Ammo.alpha = alpha;	
		}
		if (bar_AmmoRq != null){
			bar_AmmoRq.alpha = alpha;	
		}
		if (number_Ammo != null){
			number_Ammo.alpha = alpha;	
		}
		if (text_Ammo != null){
			text_Ammo.alpha = alpha;	
		}
		
	}
}





/// <summary>
/// Number settings copied onto the generated ammo number.
/// </summary>
[Serializable]
public class HudNumbers{
	public int beginNumber;
	public bool hideAcces;
	public HUDIcon.Align align;
	public float spacingOffset= 0.2f;
	public float depth= 1f;
	public int horCount= 4;
	public int verCount = 4;
}

/// <summary>
/// Element names for each generated piece, plus the two alpha levels IconAlphaUpdate chooses
/// between.
/// </summary>
[Serializable]
public class HudIcon{
	public string element_Background;
	public string element_Weapon;
	public string element_Ammo;
	public string element_AmmoRequirement;
	public string element_Number;
	public string element_Text;
	
	
	public float availableAlpha = 1f;
	public float unavailableAlpha = 0.5f;
}

/// <summary>
/// Text settings copied onto the generated ammo text element.
/// </summary>
[Serializable]
public class HudText{
	public Font font;
	public int maxLines = 3;
	public string startText = "_Test";
	public TextAlignment alignment = TextAlignment.Center;
	public int quality = 12;
	public Color textColor = Color.white;
	public Color shadowColor = Color.black;
	public bool useDropShadows = false;
	public float depth = 1f;
}
