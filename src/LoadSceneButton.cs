/*
 * Fades the screen to covered with the chosen fader, then loads either the named scene or the
 * current build index plus sceneOffset.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneButton : HUDTilingButton 
{
	public string scene = string.Empty;
	public int sceneOffset = 1;
	public float fadeOutTime = 1.0f;
	public FaderMode mode = FaderMode.MESH_FADER;
	
	protected override void OnClick()
	{
		// A negative fadeOutTime loads at once with no fade.
		if( fadeOutTime < 0.0f )
		{
			LoadLevel();
		}
		else
		{
			StartCoroutine(FadeOutAndLoad());
		}
	}
	
	IEnumerator FadeOutAndLoad()
	{
		allowSelect = false;
		if( mode == FaderMode.MESH_FADER )
		{
			Fader.Clear();
			yield return Fader.FadeTo(1, fadeOutTime);
		}
		else
		{
			FaderOnGUI.Clear();
			yield return FaderOnGUI.FadeTo(1, fadeOutTime);
		}
		LoadLevel();
	}
		
	void LoadLevel()
	{
		if( mode == FaderMode.MESH_FADER )
		{
			Fader.Maxxed();
		}
		else
		{
			FaderOnGUI.Maxxed();
		}
		
		if( string.IsNullOrEmpty(scene) )
		{
			// With no scene name, build index 2 and sceneOffset 1 load build index 3.
			Application.LoadLevel(Application.loadedLevel + sceneOffset);
		}
		else
		{
			Application.LoadLevel(scene);
		}
	}
}
