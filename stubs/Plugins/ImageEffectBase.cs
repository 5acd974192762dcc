// Stand-in for the engine maker's standard image-effect base class that the game bundled: a shader and the material made from it.
using UnityEngine;

/// <summary>
/// Base of the camera's full-screen effects: turns itself off without a shader, and makes the
/// material that OnRenderImage draws with. Nothing is drawn here.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	/// <summary>
	/// The effect's shader, set in the inspector.
	/// </summary>
	public Shader shader;

	Material _material;

	protected virtual void Start()
	{
		if (!SystemInfo.supportsImageEffects || shader == null || !shader.isSupported)
		{
			enabled = false;
		}
	}

	/// <summary>
	/// A material with the shader, made on first use and kept out of the scene.
	/// </summary>
	protected Material material
	{
		get
		{
			if (_material == null)
			{
				_material = new Material(shader);
				_material.hideFlags = HideFlags.HideAndDontSave;
			}
			return _material;
		}
	}
}
