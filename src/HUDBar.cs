/*
 * Builds a material from the ProgressBar shader and draws it through a HUDIcon, showing progress
 * by writing a clamped value to the material's _AlphaCut.
 */
using UnityEngine;

/// <summary>
/// Displays a progress bar that can grow or shrink.
/// </summary>
public class HUDBar : HUDElement {
	public string element2D;
	public Texture2D foreground;
	public Texture2D background;
	public Texture2D mask;
	private HUDIcon icon;
	public float depth = 1;
	public float startProgress = 1;
	public float blendSize = 0.5f;
	
	protected override void Start () {
		Material mat = new Material(Shader.Find("ProgressBar"));
		mat.SetTexture("_Foreground", foreground);
		mat.SetTexture("_Mask", mask);
		mat.SetFloat("_BlendSize", blendSize);
		if (background != null) {
			mat.SetTexture("_Background", background);
		}
		
		// The icon must exist before base.Start, whose initialization calls UpdateAlpha on it.
		icon = HUDUtils.CreateHUDIcon(gameObject, element2D, depth, mat);
		
		base.Start();
		// Runs after base.Start because UpdateProgress throws until initialized is set.
		UpdateProgress(startProgress);
	}
	
	public void UpdateProgress(float progress) {
		if(!initialized) throw new System.Exception("Not initialized yet");
		// Values outside 0 to 1 are clamped, so -0.2 shows as 0 and 1.5 as 1.
		icon.overrideMaterial.SetFloat("_AlphaCut", Mathf.Clamp01(progress));
	}
	
	protected override void UpdateAlpha(float alpha){
		icon.alpha = alpha;
	}
}
