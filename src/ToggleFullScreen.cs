/*
 * Each frame, calls GameSettings.ToggleFullScreen once for each listed key pressed down that
 * frame; the list is empty by default.
 */
using UnityEngine;

public class ToggleFullScreen : MonoBehaviour
{
	public KeyCode[] toggleButtons = {};

	void Update ()
	{
		foreach (KeyCode toggleButton in toggleButtons) {
			if (Input.GetKeyDown(toggleButton)) {
				Debug.Log("FULLSCREEN");
				GameSettings.ToggleFullScreen();
			}
		}
	}
}
