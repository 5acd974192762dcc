// Part of the stand-in for the Unity engine: the immediate-mode GUI (controls record what they draw; Button reads the mouse).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The immediate-mode GUI. Nothing is drawn: each control called in OnGUI records its rectangle (GUI pixels, origin
	/// top-left), text or texture, colour and the GUI.depth of the calling behaviour, and the host prints the last frame's
	/// record. OnGUI runs once a frame, as the repaint with the frame's input: Button is true when the left mouse button
	/// goes up inside it. Each behaviour's OnGUI starts with color white, enabled true and depth 0; the depth it has when
	/// its OnGUI ends applies to everything it drew, and higher depths lie underneath.
	/// </summary>
	public static class GUI
	{
		/// <summary>One thing a control drew.</summary>
		internal sealed class Drawn
		{
			public string kind;
			public Rect rect;
			public string text;
			public string texture;
			public string background;
			public Color color;
			public int depth;
			public bool disabled;
			/// <summary>Index of the drawing behaviour among this frame's OnGUI receivers; -1 when not known.</summary>
			public int caller;
		}

		static readonly List<Drawn> drawing = new List<Drawn>();

		/// <summary>What the GUI drew in the last frame, in drawing order.</summary>
		internal static readonly List<Drawn> lastFrame = new List<Drawn>();

		static readonly HashSet<string> reported = new HashSet<string>();
		static int caller = -1;
		static Behaviour drawer;
		static bool inGUI;

		static Color _color = Color.white;
		static bool _enabled = true;
		static int _depth;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.beforeGUI += BeginFrame;
			Engine.afterGUI += EndFrame;
			Engine.beforeOnGUI += BeginCaller;
			Engine.afterOnGUI += b => EndCaller();
			Engine.onReset += Reset;
			EngineHost.screenParts.Add(Describe);
		}

		// ---------------- state ----------------

		/// <summary>Tints everything drawn after it (textures, text and backgrounds).</summary>
		public static Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>When false, controls are drawn disabled and Button never fires.</summary>
		public static bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>The sorting depth of the running behaviour's GUI: lower depths are drawn on top.</summary>
		public static int depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		// ---------------- controls ----------------

		public static void Label(Rect position, string text)
		{
			Label(position, text, null);
		}

		/// <summary>Text in the style's text colour (tinted by GUI.color), over the style's background if it has one.</summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Begin("Label");
			Color textColor = style != null ? style.normal.textColor : Color.white;
			Texture2D background = style != null ? style.normal.background : null;
			Record(new Drawn { kind = "Label", rect = position, text = text ?? "", background = NameOf(background), color = Tint(textColor) });
		}

		/// <summary>An image as a label: at its own size in the rectangle's upper left corner (shrunk to fit, never enlarged).</summary>
		public static void Label(Rect position, Texture image)
		{
			Begin("Label");
			Record(new Drawn { kind = "Label", rect = FitImage(position, image, false, false), texture = NameOf(image) ?? "(none)", color = _color });
		}

		public static void Box(Rect position, string text)
		{
			Begin("Box");
			Record(new Drawn { kind = "Box", rect = position, text = text ?? "", color = _color });
		}

		/// <summary>A box showing an image; the rectangle recorded is the box's.</summary>
		public static void Box(Rect position, Texture image)
		{
			Begin("Box");
			Record(new Drawn { kind = "Box", rect = position, texture = NameOf(image) ?? "(none)", color = _color });
		}

		/// <summary>True when the left mouse button went up inside the button this frame and the GUI is enabled.</summary>
		public static bool Button(Rect position, string text)
		{
			Begin("Button");
			Record(new Drawn { kind = "Button", rect = position, text = text ?? "", color = _color });
			Event e = Event.current;
			Vector3 mouse = Input.mousePosition;
			bool clicked = _enabled && Input.GetMouseButtonUp(0) && (e == null || e.type != EventType.Used)
				&& position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
			if (clicked && e != null)
				e.Use();
			return clicked;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		/// <summary>Draws an image tinted by GUI.color; ScaleToFit keeps its aspect inside the rectangle, centred.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Begin("DrawTexture");
			if (image == null)
			{
				ReportOnce("GUI.DrawTexture: texture is null (in " + CallerName() + ")");
				return;
			}
			Rect r = scaleMode == ScaleMode.ScaleToFit ? FitImage(position, image, true, true) : position;
			Record(new Drawn { kind = "DrawTexture", rect = r, texture = NameOf(image), color = _color });
		}

		/// <summary>Draws part of an image (texCoords in UV, 0 to 1 is the whole image; more repeats it) over the rectangle.</summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			Begin("DrawTextureWithTexCoords");
			if (image == null)
			{
				ReportOnce("GUI.DrawTextureWithTexCoords: texture is null (in " + CallerName() + ")");
				return;
			}
			string uv = string.Format(CultureInfo.InvariantCulture, " texCoords=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", texCoords.x, texCoords.y, texCoords.width, texCoords.height);
			Record(new Drawn { kind = "DrawTextureWithTexCoords", rect = position, texture = NameOf(image) + uv, color = _color });
		}

		// ---------------- recording ----------------

		/// <summary>Controls work only inside OnGUI, as in Unity.</summary>
		static void Begin(string control)
		{
			if (!inGUI)
				throw new ArgumentException("You can only call GUI functions from inside OnGUI. (GUI." + control + ")");
		}

		static void Record(Drawn d)
		{
			d.depth = _depth;
			d.disabled = !_enabled;
			d.caller = caller;
			drawing.Add(d);
		}

		/// <summary>
		/// Where an image lands inside a rectangle with its aspect kept: scaled to fit and centred (ScaleToFit), or at its
		/// own pixel size, only shrunk when too big, in the upper left corner (a label's image).
		/// </summary>
		static Rect FitImage(Rect position, Texture image, bool enlarge, bool centre)
		{
			if (image == null || image.width <= 0 || image.height <= 0 || position.width <= 0f || position.height <= 0f)
				return position;
			float scale = Math.Min(position.width / image.width, position.height / image.height);
			if (!enlarge)
				scale = Math.Min(scale, 1f);
			float w = image.width * scale, h = image.height * scale;
			if (!centre)
				return new Rect(position.x, position.y, w, h);
			return new Rect(position.x + (position.width - w) * 0.5f, position.y + (position.height - h) * 0.5f, w, h);
		}

		static Color Tint(Color c)
		{
			return new Color(c.r * _color.r, c.g * _color.g, c.b * _color.b, c.a * _color.a);
		}

		static string NameOf(Texture t)
		{
			if (t == null)
				return null;
			return string.IsNullOrEmpty(t.name) ? "(unnamed " + t.width + "x" + t.height + ")" : t.name;
		}

		static void ReportOnce(string message)
		{
			if (reported.Add(message))
				Debug.LogError(message);
		}

		static string CallerName()
		{
			return drawer != null ? drawer.GetType().Name : "OnGUI";
		}

		// ---------------- which behaviour is drawing ----------------

		/// <summary>Each behaviour's OnGUI starts with white, enabled and depth 0.</summary>
		static void BeginCaller(Behaviour b)
		{
			caller++;
			drawer = b;
			ResetState();
		}

		/// <summary>The depth a behaviour has when its OnGUI ends applies to all it drew.</summary>
		static void EndCaller()
		{
			if (caller < 0)
				return;
			foreach (Drawn d in drawing)
				if (d.caller == caller)
					d.depth = _depth;
		}

		static void ResetState()
		{
			_color = Color.white;
			_enabled = true;
			_depth = 0;
		}

		// ---------------- the frame ----------------

		static void BeginFrame()
		{
			drawing.Clear();
			caller = -1;
			ResetState();
			Event.current = Event.FromInput();
			inGUI = true;
		}

		static void EndFrame()
		{
			inGUI = false;
			caller = -1;
			Event.current = null;
			lastFrame.Clear();
			lastFrame.AddRange(drawing);
			drawing.Clear();
		}

		static void Reset()
		{
			drawing.Clear();
			lastFrame.Clear();
			reported.Clear();
			caller = -1;
			inGUI = false;
			Event.current = null;
			ResetState();
		}

		/// <summary>Last frame's GUI, a line an item, bottom first (higher depth first, then in drawing order).</summary>
		static IEnumerable<string> Describe()
		{
			foreach (Drawn d in lastFrame.OrderByDescending(x => x.depth).ToList())
			{
				var line = new StringBuilder("GUI.").Append(d.kind).Append(' ').Append(Format(d.rect));
				if (d.text != null)
					line.Append(" \"").Append(d.text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"")).Append('"');
				if (d.texture != null)
					line.Append(' ').Append(d.texture);
				if (d.background != null)
					line.Append(" background=").Append(d.background);
				if (d.color != Color.white)
					line.Append(" color=").Append(d.color.ToString());
				if (d.depth != 0)
					line.Append(" depth=").Append(d.depth.ToString(CultureInfo.InvariantCulture));
				if (d.disabled)
					line.Append(" disabled");
				yield return line.ToString();
			}
		}

		static string Format(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})",
				(int)Math.Round(r.x), (int)Math.Round(r.y), (int)Math.Round(r.width), (int)Math.Round(r.height));
		}
	}
}
