/*
 * Steps the character selection forward or back on click. It locks itself and dims to
 * disabledAlpha while the camera animation runs, since SelectChar throws if called during one.
 */
using UnityEngine;

public class SwitchCharButton : HUDButton
{
	CharacterSelection _selection;
	CharacterSelection selection { get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); } }
	
	public CycleMode mode;
	public float disabledAlpha = 0.2f;
	public float fadeTime = 0.5f;
	
	protected override void Start()
	{
		base.Start();
		
		selection.finishedSelecting.Subscribe(delegate() 
		{
			allowSelect = true;
			Fade(1, fadeTime);
		});
		
		selection.startSelecting.Subscribe(delegate() 
		{
			allowSelect = false;
			Fade(disabledAlpha, fadeTime);
		});
	}
	
	protected override void OnClick()
	{
		switch( mode )
		{
		// Next animates right and Prev animates left.
		case CycleMode.Next:
			selection.NextCharacter();
			break;
			
		case CycleMode.Prev:
			selection.PreviousCharacter();
				break;
		}
	}
}
