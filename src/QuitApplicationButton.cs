/*
 * Quits the application when clicked; Application.Quit does nothing in the editor.
 */
using UnityEngine;

public class QuitApplicationButton : HUDTilingButton
{
	protected override void OnClick()
	{
		Application.Quit();
	}
}
