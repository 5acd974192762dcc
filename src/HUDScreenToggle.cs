/*
 * A HUD button that toggles full screen through GameSettings when clicked.
 */
using UnityEngine;

public class HUDScreenToggle : HUDButton {
	
	protected override void OnClick ()
	{
		GameSettings.ToggleFullScreen();
	}
}
