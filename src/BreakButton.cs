/*
 * Toggles the pause screen on click, looking up the tagged PauseScreen on first use and caching
 * it.
 */
using UnityEngine;

public class BreakButton : HUDButton {
	
	private PauseScreen _pauseScreen;
	private PauseScreen pauseScreen{
		get {
			if (_pauseScreen == null) _pauseScreen = Hierarchy.GetComponentWithTag<PauseScreen>();
			return _pauseScreen;
		}
	}
	
	protected override void OnClick ()
	{
		pauseScreen.TogglePause();
	}
}
