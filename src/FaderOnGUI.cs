using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the whole screen to black and back with a black texture drawn over the GUI in OnGUI. It
/// lives on an object kept across level loads, so a scene can be left black and the next one faded
/// in, and it runs on real time, so it fades while the game is paused.
/// </summary>
public static class FaderOnGUI
{
	/// <summary>
	/// Lower GUI depths are drawn on top; this is below any depth the game uses.
	/// </summary>
	const int guiDepth = -1000;

	static Host host;

	/// <summary>
	/// No overlay at all; a running fade stops.
	/// </summary>
	public static void Clear()
	{
		Stop();
		host.alpha = 0f;
	}

	/// <summary>
	/// Fully black; a running fade stops.
	/// </summary>
	public static void Maxxed()
	{
		Stop();
		host.alpha = 1f;
	}

	/// <summary>
	/// Fades from the current darkness to alpha (0 clear, 1 black) over time real seconds, replacing a
	/// running fade. The coroutine ends when the fade does, or when it is replaced.
	/// </summary>
	public static Coroutine FadeTo(float alpha, float time)
	{
		Stop();
		return host.StartCoroutine("Fade", new Vector2(alpha, time));
	}

	/// <summary>
	/// Stops a running fade, making the host first if there is none (or it was destroyed).
	/// </summary>
	static void Stop()
	{
		if (host == null)
		{
			GameObject go = new GameObject("FaderOnGUI");
			Object.DontDestroyOnLoad(go);
			host = go.AddComponent<Host>();
		}
		host.StopCoroutine("Fade");
	}

	/// <summary>
	/// The component the fades run on and that draws the overlay.
	/// </summary>
	class Host : MonoBehaviour
	{
		Texture2D black;
		float _alpha;

		public float alpha
		{
			get { return _alpha; }
			set { _alpha = Mathf.Clamp01(value); }
		}

		void Awake()
		{
			black = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			black.name = "fader";
			black.SetPixel(0, 0, Color.black);
			black.Apply();
		}

		void OnGUI()
		{
			if (_alpha <= 0f)
			{
				return;
			}
			GUI.depth = guiDepth;
			Color color = GUI.color;
			GUI.color = new Color(1f, 1f, 1f, _alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
			GUI.color = color;
		}

		/// <summary>
		/// x is the target alpha, y the duration in real seconds.
		/// </summary>
		IEnumerator Fade(Vector2 target)
		{
			float from = _alpha;
			Timer t = new Timer(target.y, true);
			while (t)
			{
				alpha = Mathf.Lerp(from, target.x, t.progress);
				yield return null;
			}
			alpha = target.x;
		}
	}
}
