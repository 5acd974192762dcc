/*
 * Toggles the pause state of the nearest PauseScreen above the button, found on the first click
 * and then cached.
 */
using UnityEngine;

public class ResumeGameButton : HUDTilingButton
{
	PauseScreen _pauseScreen;
	PauseScreen pauseScreen
	{
		get
		{
			if( _pauseScreen == null )
			{
				_pauseScreen = Hierarchy.GetComponentInParents<PauseScreen>(transform);
			}
			
			return _pauseScreen;
		}
	}
	
	protected override void OnClick()
	{
		pauseScreen.TogglePause();
	}
}
