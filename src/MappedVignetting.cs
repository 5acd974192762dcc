/*
 * Image effect, also run in edit mode, that blits each frame through material with a vignette
 * texture and a strength clamped to 0–1 and stored back.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Mapped Vignetting")]
public class MappedVignetting : FadableImageEffect
{
    public Texture2D vignettingTexture = null;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		effectStrength = Mathf.Clamp01 (effectStrength);
		
		material.SetTexture("_VignetteTex", vignettingTexture);
		material.SetFloat("_Strength", effectStrength);
		
		Graphics.Blit (source, destination, material);
	}

}
