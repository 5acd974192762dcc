/*
 * Post-processes each rendered frame by giving the material a bump texture, a power value and
 * one-pixel screen fractions, then blitting source into destination through it.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PostRefract")]
public class PostRefract : ImageEffectBase {
	public RenderTexture sceneBump;
	public float power = 5.0f;
	
	// Postprocess the image.
	void OnRenderImage (RenderTexture source, RenderTexture destination) {        
		material.SetTexture("_Bump", sceneBump);
		material.SetFloat("_Power", power);
		
		// One over the screen size is one pixel's size in 0-to-1 texture coordinates, e.g. a
		// 1920-pixel-wide screen gives about 0.00052.
		material.SetFloat("_XFrac", 1.0f / Screen.width);
		material.SetFloat("_YFrac", 1.0f / Screen.height);
		
		Graphics.Blit(source, destination, material);
	}
}
