/*
 * Menu icons for weapons, grouped by required level. Each group is dimmed unless the current
 * character's XP level reaches requiredLvl, and each icon shows its Andromeda or Perseus texture
 * depending on the selected character. Icons are created once in Start and updated on every
 * selection change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuWeaponIcons : HUDElement {
	
	[Serializable]
	public class WeaponIconSettings{
		public int requiredLvl;
		public string referenceName = "icon";
		public List<IndividualElement> icons = new List<IndividualElement>();	
	}
	
	[Serializable]
	public class IndividualElement{
		public Texture2D perseusTexture;
		public Texture2D andromedaTexture;
		public HUDIcon.BlendType blendType;
		/// <summary>
		/// Filled in at runtime by GenerateTextures, so it is hidden from the inspector.
		/// </summary>
		[HideInInspector]
		public HUDIcon icon;
		public string element2D = string.Empty;
		public float depth = 1f;
	}
	
	public List<WeaponIconSettings> elementMappers = new List<WeaponIconSettings>();
	public float availableAlpha = 1f;
	public float unavailableAlpha = 0.2f;
	private float updateAlpha = 0;
	
	private CharacterSelection _selection;
	private CharacterSelection selection{
		get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	/// <summary>
	/// base.Start runs before the icons exist, which is why UpdateAlpha checks each icon for null.
	/// The direct OnChanged call applies textures and dimming for the current selection at once.
	/// </summary>
	protected override void Start (){
		base.Start ();
		GenerateTextures();
		selection.changedSelection.Subscribe(OnChanged);
		OnChanged(CharacterSelection.selectedCharacter);
	}
	
	void GenerateTextures(){
		foreach (WeaponIconSettings iconSetting in elementMappers){
			List<IndividualElement> individuals = iconSetting.icons;
			foreach (IndividualElement individual in individuals){
				individual.icon = HUDUtils.CreateHUDIcon(gameObject, individual.element2D, individual.depth, null, individual.blendType);
			}
		}
	}
		
	void OnChanged (CharacterSelectionInfo info){
		foreach (WeaponIconSettings iconSetting in elementMappers){
			// The level comes from save data, not from the info passed in. For example, at level 2
			// a group with requiredLvl 3 gets unavailableAlpha, 0.2 by default.
			bool available = PlayerSaveData.GetXPLevelForCurrentCharacter() >= iconSetting.requiredLvl;
			foreach (IndividualElement individual in iconSetting.icons){
				individual.icon.alpha = available? availableAlpha : unavailableAlpha;
				if (info.id == CharacterId.Andromeda){
					individual.icon.texture = individual.andromedaTexture;	
				}else{
					individual.icon.texture = individual.perseusTexture;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets one alpha on every icon, overriding the available and unavailable dimming until the
	/// next selection change.
	/// </summary>
	protected override void UpdateAlpha (float alpha)
	{
		foreach (WeaponIconSettings iconSetting in elementMappers){
			List<IndividualElement> individuals = iconSetting.icons;
			foreach (IndividualElement individual in individuals){
				if (individual.icon != null){
					individual.icon.alpha = alpha;
				}
			}
		}
	}
}
