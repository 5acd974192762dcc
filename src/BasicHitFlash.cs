/*
 * Makes a renderer glow briefly. It swaps in per-instance copies of the glow materials and fades
 * their Fresnel colour alpha up, then down, then puts back the original materials. Each call to
 * Glow restarts the fade from the beginning.
 */
using UnityEngine;
using System.Collections;

public class BasicHitFlash : MonoBehaviour
{
	public Renderer renderer;
	public Material[] glowMaterials;
	
	public float fadeInTime = 0.1f;
	public float fadeOutTime = 0.3f;
	
	private Material[] origMaterials;
	private Material[] myGlowMaterials;
	
	protected virtual void Start()
	{
		SetupMaterials();
	}
	
	private void SetupMaterials()
	{
		origMaterials = renderer.materials;
		myGlowMaterials = new Material[glowMaterials.Length];
		for(int i = 0; i < glowMaterials.Length; i++)
		{
			// Copying keeps alpha changes off the shared glow material assets.
			myGlowMaterials[i] = new Material(glowMaterials[i]);
		}
	}
	
	public Coroutine Glow()
	{
		StopCoroutine("DoGlow");
		return StartCoroutine("DoGlow");
	}
	
	private IEnumerator DoGlow()
	{
		// Putting the originals back for one frame resets a flash that is restarted partway
		// through.
		renderer.materials = origMaterials;
		yield return null;
		renderer.materials = myGlowMaterials;
		
		SetGlowAlpha(0);
		Timer timer = new Timer(fadeInTime);
		while(timer)
		{
			SetGlowAlpha(timer.progress);
			yield return null;
		}
		
		timer = new Timer(fadeOutTime);
		while(timer)
		{
			SetGlowAlpha(1 - timer.progress);
			yield return null;
		}
		
		renderer.materials = origMaterials;
	}
	
	private void SetGlowAlpha(float alpha)
	{
		for(int i = 0; i < myGlowMaterials.Length; i++)
		{
			Material material = myGlowMaterials[i];
			// The colour is read from the source asset, so only its alpha channel changes over the
			// fade.
			Vector4 color = glowMaterials[i].GetVector("_FresCol");
			color.w = alpha;
			material.SetVector("_FresCol", color);
		}
	}
}
