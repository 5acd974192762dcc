/*
 * Shows the selected character's name, set from the static selection at start and updated on every
 * changedSelection event.
 */
using UnityEngine;

public class CharacterNameDisplay : HUDText 
{
	CharacterSelection _selection;
	CharacterSelection selection { get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); } }
	
	protected override void Start()
	{
		base.Start();

		selection.changedSelection.Subscribe(delegate(CharacterSelectionInfo newChar) { SetText(newChar.name); });
		SetText(CharacterSelection.selectedCharacter.name);
	}
}
