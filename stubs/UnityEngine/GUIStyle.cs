// Part of the stand-in for the Unity engine: GUI styles and content (GUIStyle, GUIStyleState, GUIContent and the text enums).
namespace UnityEngine
{
	/// <summary>Where text sits inside its rectangle.</summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	/// <summary>How the lines of a text line up with each other.</summary>
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	/// <summary>The style a font's glyphs are rendered in.</summary>
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	/// <summary>How GUI.DrawTexture fits an image into its rectangle.</summary>
	public enum ScaleMode
	{
		/// <summary>Fills the rectangle, ignoring the image's aspect.</summary>
		StretchToFill = 0,
		/// <summary>Fills the rectangle keeping the aspect; what sticks out is cut off.</summary>
		ScaleAndCrop = 1,
		/// <summary>The largest size of the image's aspect that fits inside the rectangle, centred.</summary>
		ScaleToFit = 2
	}

	/// <summary>What a control looks like in one of its states: background image and text colour.</summary>
	public sealed class GUIStyleState
	{
		public Texture2D background { get; set; }

		/// <summary>Black unless set, as for a style made in code.</summary>
		public Color textColor { get; set; } = Color.black;
	}

	/// <summary>The look of a GUI control; a style made in code has no backgrounds and black text.</summary>
	public sealed class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();

		/// <summary>Text size in pixels; 0 uses the font's own size.</summary>
		public int fontSize { get; set; }

		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}

	/// <summary>What a control shows: a text and an image.</summary>
	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
