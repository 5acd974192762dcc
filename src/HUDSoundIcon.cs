/*
 * Audio toggle button, toggled in Awake when audio is off so its state matches the setting.
 */
using UnityEngine;

public class HUDSoundIcon : HUDToggleButton {
	
	protected override void Awake ()
	{
		base.Awake ();
		if (GameSettings.audioMode == AudioMode.OFF){
			Toggle();	
		}
	}
	
	protected override void OnClick ()
	{
		base.OnClick ();
		GameSettings.ToggleAudio();
	}
}
