using UnityEngine;

/// <summary>
/// Fades a renderer out on its own object, so the fade outlives the caller's coroutine: the
/// material's colour alpha (_Color, or _TintColor) goes to 0 over the time, then the renderer is
/// switched off. Nothing is destroyed.
/// </summary>
public class FadeOutObject : MonoBehaviour
{
	Renderer target;
	string colorName;
	float startAlpha;
	Timer timer;

	public static void DoFade(Renderer renderer, float seconds)
	{
		if (renderer == null)
		{
			return;
		}
		FadeOutObject fade = renderer.gameObject.AddComponent<FadeOutObject>();
		fade.target = renderer;
		Material material = renderer.material;
		fade.colorName = material != null && !material.HasProperty("_Color") && material.HasProperty("_TintColor") ? "_TintColor" : "_Color";
		fade.startAlpha = material != null && material.HasProperty(fade.colorName) ? material.GetColor(fade.colorName).a : 1f;
		fade.timer = new Timer(seconds);
	}

	void Update()
	{
		if (target == null)
		{
			return;
		}
		Material material = target.material;
		if (material != null && material.HasProperty(colorName))
		{
			material.SetColor(colorName, material.GetColor(colorName).SetA(startAlpha * (1f - timer.progress)));
		}
		if (timer.expired)
		{
			target.enabled = false;
			Destroy(this);
		}
	}
}
