/*
 * Shows one attribute of the selected character as the bar fill, and reads it again whenever the
 * character selection changes.
 */
using UnityEngine;

public class AttributeBar : HUDBar
{
	private CharacterSelection _selection;
	
	public CharacterAttributeType attributeType = CharacterAttributeType.STRENGTH;
	
	
	CharacterSelection selection
	{
	  get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	protected override void StartAfterInit(){
		base.StartAfterInit();
		selection.changedSelection.Subscribe(delegate(CharacterSelectionInfo newChar) { UpdateAttribute(); });
		UpdateAttribute();
	}

	
	void UpdateAttribute(){
		UpdateProgress(GetAttributeValue(attributeType));
	}
	
	float GetAttributeValue(CharacterAttributeType type){
		// With no selected character the default character's value is used; if no entry in
		// characters matches the id, the bar gets 0.
		CharacterId id = CharacterSelection.selectedCharacter == null? selection.defaultChar : CharacterSelection.selectedCharacter.id;
		foreach (CharacterSelectionInfo info in selection.characters){
		  if (info.id == id) return info.GetAttribute(type);
		}
		return 0f;
	}
	
}
