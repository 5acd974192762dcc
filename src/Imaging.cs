using UnityEngine;

/// <summary>
/// Colours and textures for debug drawing.
/// </summary>
public static class Imaging
{
	static Texture2D _blankTexture;

	/// <summary>
	/// A random colour, fully opaque.
	/// </summary>
	public static Color randomOpaqueColor
	{
		get { return new Color(Random.value, Random.value, Random.value, 1f); }
	}

	/// <summary>
	/// One white pixel, made on first use and again if it was destroyed.
	/// </summary>
	public static Texture2D blankTexture
	{
		get
		{
			if (_blankTexture == null)
			{
				_blankTexture = new Texture2D(1, 1);
				_blankTexture.SetPixel(0, 0, Color.white);
				_blankTexture.Apply();
			}
			return _blankTexture;
		}
	}
}
