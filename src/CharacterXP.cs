using UnityEngine;

public class CharacterXP : HUDText 
{
	CharacterSelection _selection;
	CharacterSelection selection { get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); } }
	
	protected override void StartAfterInit()
	{
		base.StartAfterInit();

		selection.changedSelection.Subscribe(delegate(CharacterSelectionInfo newChar) { UpdateXP(); });
		UpdateXP();
	}
	
	/// <summary>
	/// Builds the text as number, space and the translated "_xp" key, so 120 with a translation of
	/// "XP" gives "120 XP"; it reruns on each selection change, after the new character has been
	/// saved.
	/// </summary>
	void UpdateXP()
	{
		string xpStr = translator.Translate("_xp");
		SetText( GetXP().ToString() + ' ' + xpStr );
	}
	
	int GetXP()
	{
		return PlayerSaveData.GetXPForCurrentCharacter();
	}
}
