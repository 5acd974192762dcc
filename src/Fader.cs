using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the whole screen to black and back with a black quad drawn by a camera of its own above
/// every other camera. It lives on an object kept across level loads, so a scene can be left black
/// and the next one faded in, and it runs on real time, so it fades while the game is paused.
/// </summary>
public static class Fader
{
	/// <summary>
	/// The Unity layer only the fader's camera draws.
	/// </summary>
	const int overlayLayer = 31;

	/// <summary>
	/// Above every camera of the game.
	/// </summary>
	const float cameraDepth = 100f;

	/// <summary>
	/// Far away from any scene, so no other camera sees the quad.
	/// </summary>
	static readonly Vector3 rigPosition = new Vector3(0f, -100000f, 0f);

	const string shaderSource =
		"Shader \"Hidden/Fader\" {" +
		"\tProperties {" +
		"\t\t_MainTex (\"Base (RGB)\", 2D) = \"black\" {}" +
		"\t\t_Color (\"Color\", Color) = (1,1,1,1)" +
		"\t}" +
		"\tSubShader {" +
		"\t\tTags { \"Queue\"=\"Overlay\" }" +
		"\t\tZTest Always ZWrite Off Cull Off Lighting Off" +
		"\t\tBlend SrcAlpha OneMinusSrcAlpha" +
		"\t\tPass { SetTexture [_MainTex] { constantColor [_Color] Combine texture * constant } }" +
		"\t}}";

	static Host host;

	/// <summary>
	/// No overlay at all; a running fade stops.
	/// </summary>
	public static void Clear()
	{
		Stop();
		host.Apply(0f);
	}

	/// <summary>
	/// Fully black; a running fade stops.
	/// </summary>
	public static void Maxxed()
	{
		Stop();
		host.Apply(1f);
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
	/// Fades to clear.
	/// </summary>
	public static Coroutine FadeIn(float time)
	{
		return FadeTo(0f, time);
	}

	/// <summary>
	/// Fades to black.
	/// </summary>
	public static Coroutine FadeOut(float time)
	{
		return FadeTo(1f, time);
	}

	/// <summary>
	/// Stops a running fade, making the host first if there is none (or it was destroyed).
	/// </summary>
	static void Stop()
	{
		if (host == null)
		{
			host = CreateHost();
		}
		host.StopCoroutine("Fade");
	}

	/// <summary>
	/// An orthographic camera one unit high looking at a black quad that fills its view, both off
	/// until something is faded.
	/// </summary>
	static Host CreateHost()
	{
		GameObject rig = new GameObject("Fader");
		Object.DontDestroyOnLoad(rig);
		rig.layer = overlayLayer;
		rig.transform.position = rigPosition;

		Camera view = rig.AddComponent<Camera>();
		view.orthographic = true;
		view.orthographicSize = 0.5f;
		view.nearClipPlane = 0.1f;
		view.farClipPlane = 2f;
		view.depth = cameraDepth;
		view.clearFlags = CameraClearFlags.Depth;
		view.cullingMask = 1 << overlayLayer;

		GameObject quad = new GameObject("Fader Quad");
		quad.layer = overlayLayer;
		quad.transform.parent = rig.transform;
		quad.transform.localPosition = new Vector3(0f, 0f, 1f);
		quad.transform.localRotation = Quaternion.identity;

		Mesh mesh = new Mesh();
		mesh.name = "fader";
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		mesh.triangles = new int[] { 0, 3, 2, 0, 2, 1 };
		mesh.RecalculateBounds();
		quad.AddComponent<MeshFilter>().sharedMesh = mesh;

		Texture2D black = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		black.name = "fader";
		black.SetPixel(0, 0, Color.black);
		black.Apply();
		Material material = new Material(shaderSource);
		material.name = "fader";
		material.mainTexture = black;
		MeshRenderer overlay = quad.AddComponent<MeshRenderer>();
		overlay.sharedMaterial = material;

		Host made = rig.AddComponent<Host>();
		made.Setup(view, quad.transform, overlay, material);
		return made;
	}

	/// <summary>
	/// The component the fades run on; it keeps the quad filling the camera's view.
	/// </summary>
	class Host : MonoBehaviour
	{
		Camera view;
		Transform quad;
		Renderer overlay;
		Material material;
		float alpha;

		public void Setup(Camera view, Transform quad, Renderer overlay, Material material)
		{
			this.view = view;
			this.quad = quad;
			this.overlay = overlay;
			this.material = material;
			Apply(0f);
		}

		/// <summary>
		/// Sets the darkness; the camera and quad are switched off while it is clear.
		/// </summary>
		public void Apply(float value)
		{
			alpha = Mathf.Clamp01(value);
			material.color = new Color(1f, 1f, 1f, alpha);
			overlay.enabled = alpha > 0f;
			view.enabled = alpha > 0f;
			Fit();
		}

		/// <summary>
		/// Scales the quad to the camera's view, which follows the screen's aspect.
		/// </summary>
		void Fit()
		{
			quad.localScale = new Vector3(view.orthographicSize * 2f * view.aspect, view.orthographicSize * 2f, 1f);
		}

		void LateUpdate()
		{
			if (alpha > 0f)
			{
				Fit();
			}
		}

		/// <summary>
		/// x is the target alpha, y the duration in real seconds.
		/// </summary>
		IEnumerator Fade(Vector2 target)
		{
			float from = alpha;
			Timer t = new Timer(target.y, true);
			while (t)
			{
				Apply(Mathf.Lerp(from, target.x, t.progress));
				yield return null;
			}
			Apply(target.x);
		}
	}
}
