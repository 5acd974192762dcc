/*
 * On click, covers the screen with the chosen fader, shows only the target HUD layer at
 * targetAlpha with every other layer at zero, then fades the cover away again.
 */
using UnityEngine;
using System.Collections;

public class ChangeAlphaButton : HUDTilingButton 
{
	public string targetLayer = string.Empty;
	public bool disableOtherLayers = true;
	public float fadeTime = 1.0f;
	public float targetAlpha = 1.0f;
	public FaderMode mode = FaderMode.MESH_FADER;
	
	protected override void OnClick()
	{
		// A negative fadeTime swaps the layer alphas at once; zero or more goes through the fade
		// coroutine.
		if( fadeTime < 0.0f )
		{
			ChangeAlpha();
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
			yield return Fader.FadeTo(1, fadeTime);
			ChangeAlpha();
		}
		else
		{
			FaderOnGUI.Clear();
			yield return FaderOnGUI.FadeTo(1, fadeTime);
			ChangeAlpha();
		}
		
		// Selection comes back once the cover is lifted, and the component then switches itself
		// off.
		allowSelect = true;
		enabled = false;
	}
	
	void fixedUpdate()
	{
		if(visualAlpha!=0)
		{
			allowSelect = true;
		}
	}
	
	void ChangeAlpha()
	{
		
		if( mode == FaderMode.MESH_FADER )
		{
			Fader.Maxxed();
		}
		else
		{
			FaderOnGUI.Maxxed();
		}
		hudLayers.SetAlpha(targetLayer, targetAlpha);
		hudLayers.SetOtherAlpha(targetLayer, 0.0f);
		if( fadeTime > 0.0f )
		{
			if( mode == FaderMode.MESH_FADER )
			{
				Fader.FadeTo(0.0f, fadeTime);
			}
			else
			{
				FaderOnGUI.FadeTo(0.0f, fadeTime);
			}
		}
	}
}
