using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Renders text into textures for HUD icons: word-wrapped into at most a number of lines that fit a
/// screen rectangle, laid out with the font's glyph metrics at the style's quality (pixel size).
/// Textures are named after the text they show and are kept for the same text, box and style.
/// Found by its tag "TextGenerator".
/// </summary>
public class TextGenerator : MonoBehaviour
{
	/// <summary>
	/// How a text looks: font, pixel size, line alignment, colours, line pitch and shadow offsets.
	/// </summary>
	public class StyleInfo
	{
		public readonly Font font;
		public readonly int quality;
		public readonly TextAlignment alignment;
		public readonly Color textColor;
		public readonly Color shadowColor;
		public readonly Color topColor;
		public readonly Color bottomColor;
		public readonly float lineSpacing;
		public readonly Vector2[] shadowOffsets;

		/// <summary>
		/// quality is the glyph size in texture pixels. The text colour is shaded from topColor at the
		/// top of each line to bottomColor at its bottom (white for none). lineSpacing is the line
		/// pitch in glyph sizes. Each shadow offset (texture pixels, y down) draws the text once more
		/// in the shadow colour behind it; none for no shadow.
		/// </summary>
		public StyleInfo(Font font, int quality, TextAlignment alignment, Color textColor, Color shadowColor, Color topColor, Color bottomColor, float lineSpacing, Vector2[] shadowOffsets)
		{
			this.font = font;
			this.quality = quality;
			this.alignment = alignment;
			this.textColor = textColor;
			this.shadowColor = shadowColor;
			this.topColor = topColor;
			this.bottomColor = bottomColor;
			this.lineSpacing = lineSpacing;
			this.shadowOffsets = shadowOffsets ?? new Vector2[0];
		}

		/// <summary>
		/// Equal when every setting is equal, so a style made anew for each call finds its cached texts.
		/// </summary>
		public override bool Equals(object other)
		{
			StyleInfo o = other as StyleInfo;
			if (ReferenceEquals(o, null))
			{
				return false;
			}
			if (!ReferenceEquals(font, o.font) || quality != o.quality || alignment != o.alignment || textColor != o.textColor
				|| shadowColor != o.shadowColor || topColor != o.topColor || bottomColor != o.bottomColor
				|| lineSpacing != o.lineSpacing || shadowOffsets.Length != o.shadowOffsets.Length)
			{
				return false;
			}
			for (int i = 0; i < shadowOffsets.Length; i++)
			{
				if (shadowOffsets[i] != o.shadowOffsets[i])
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = quality * 31 + (int)alignment;
			hash = hash * 31 + (font != null ? font.GetHashCode() : 0);
			hash = hash * 31 + textColor.GetHashCode();
			hash = hash * 31 + lineSpacing.GetHashCode();
			return hash * 31 + shadowOffsets.Length;
		}
	}

	/// <summary>
	/// A rendered text and the number of lines it took.
	/// </summary>
	struct Rendered
	{
		public Texture2D texture;
		public int lines;
	}

	const int maxCached = 256;
	const string ellipsis = "...";

	/// <summary>
	/// Advance per character as a share of the size when there is no font to measure with.
	/// </summary>
	const float fallbackAdvance = 0.5f;

	/// <summary>
	/// The part of the size above the baseline when there is no font to measure with.
	/// </summary>
	const float fallbackAscent = 0.8f;

	readonly Dictionary<(string, float, float, int, bool, StyleInfo), Rendered> cache = new Dictionary<(string, float, float, int, bool, StyleInfo), Rendered>();
	readonly Queue<(string, float, float, int, bool, StyleInfo)> cacheOrder = new Queue<(string, float, float, int, bool, StyleInfo)>();

	/// <summary>
	/// The text rendered for a box of width x height screen pixels that holds maxLines lines: each
	/// line is height / maxLines high, and the text is wrapped at word breaks so that it fits the
	/// width at that line height (with overflow, only at line breaks in the text). Text beyond
	/// maxLines is cut off with "...". The texture's aspect is that of the rendered lines, so drawn at
	/// linesUsed line heights it shows the glyphs undistorted.
	/// </summary>
	public Texture2D GetText(string text, float width, float height, out int linesUsed, int maxLines, bool overflow, StyleInfo style)
	{
		text = text ?? string.Empty;
		maxLines = Mathf.Max(maxLines, 1);
		var key = (text, width, height, maxLines, overflow, style);
		Rendered rendered;
		if (cache.TryGetValue(key, out rendered) && rendered.texture != null)
		{
			linesUsed = rendered.lines;
			return rendered.texture;
		}

		rendered = Render(text, width, height, maxLines, overflow, style);
		if (!cache.ContainsKey(key))
		{
			cacheOrder.Enqueue(key);
		}
		cache[key] = rendered;
		// The oldest entries go first; their textures may still be shown, so they are only forgotten.
		while (cacheOrder.Count > maxCached)
		{
			cache.Remove(cacheOrder.Dequeue());
		}
		linesUsed = rendered.lines;
		return rendered.texture;
	}

	Rendered Render(string text, float width, float height, int maxLines, bool overflow, StyleInfo style)
	{
		int size = Mathf.Max(style.quality, 1);
		if (style.font != null)
		{
			style.font.RequestCharactersInTexture(text + ellipsis, size);
		}
		float lineHeight = Mathf.Max(size * style.lineSpacing, 1f);

		// Each line is shown height / maxLines pixels high, so the width allowed in texture pixels
		// is the box width in line heights times the line height in texture pixels.
		float limit = float.PositiveInfinity;
		if (!overflow && width > 0f && height > 0f)
		{
			limit = width / (height / maxLines) * lineHeight;
		}

		List<string> lines = Wrap(text, limit, size, style.font);
		if (lines.Count > maxLines)
		{
			string last = lines[maxLines - 1];
			lines.RemoveRange(maxLines, lines.Count - maxLines);
			lines[maxLines - 1] = Ellipsize(last, limit, size, style.font);
		}

		float textWidth = 0f;
		foreach (string line in lines)
		{
			textWidth = Mathf.Max(textWidth, Measure(line, size, style.font));
		}
		int pad = 0;
		foreach (Vector2 offset in style.shadowOffsets)
		{
			pad = Mathf.Max(pad, Mathf.CeilToInt(Mathf.Max(System.Math.Abs(offset.x), System.Math.Abs(offset.y))));
		}
		int texWidth = Mathf.Max(Mathf.CeilToInt(textWidth) + 2 * pad, 1);
		int texHeight = Mathf.Max(Mathf.CeilToInt(lines.Count * lineHeight) + 2 * pad, 1);

		Color[] pixels = new Color[texWidth * texHeight];
		foreach (Vector2 offset in style.shadowOffsets)
		{
			DrawLines(pixels, texWidth, texHeight, lines, textWidth, pad + offset.x, pad + offset.y, lineHeight, size, style, true);
		}
		DrawLines(pixels, texWidth, texHeight, lines, textWidth, pad, pad, lineHeight, size, style, false);

		Texture2D texture = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false);
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.SetPixels(pixels);
		texture.Apply();
		texture.name = string.Join(" ", lines.ToArray());

		Rendered result = new Rendered();
		result.texture = texture;
		result.lines = lines.Count;
		return result;
	}

	/// <summary>
	/// Breaks the text into lines at its line breaks, and at spaces where a line would be wider than
	/// the limit; a word wider than the limit on its own is broken between characters.
	/// </summary>
	static List<string> Wrap(string text, float limit, int size, Font font)
	{
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (Measure(candidate, size, font) <= limit)
				{
					line.Length = 0;
					line.Append(candidate);
					continue;
				}
				if (line.Length > 0)
				{
					lines.Add(line.ToString());
					line.Length = 0;
				}
				string rest = word;
				while (rest.Length > 1 && Measure(rest, size, font) > limit)
				{
					int fit = Fit(rest, limit, size, font);
					lines.Add(rest.Substring(0, fit));
					rest = rest.Substring(fit);
				}
				line.Append(rest);
			}
			lines.Add(line.ToString());
		}
		return lines;
	}

	/// <summary>
	/// How many leading characters fit the limit; at least one.
	/// </summary>
	static int Fit(string text, float limit, int size, Font font)
	{
		float used = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			used += Advance(text[i], size, font);
			if (used > limit)
			{
				return Mathf.Max(i, 1);
			}
		}
		return text.Length;
	}

	/// <summary>
	/// The line with "..." at its end, shortened until it fits the limit.
	/// </summary>
	static string Ellipsize(string line, float limit, int size, Font font)
	{
		string shortened = line.TrimEnd();
		while (shortened.Length > 0 && Measure(shortened + ellipsis, size, font) > limit)
		{
			shortened = shortened.Substring(0, shortened.Length - 1).TrimEnd();
		}
		return shortened + ellipsis;
	}

	static float Measure(string text, int size, Font font)
	{
		float width = 0f;
		foreach (char c in text)
		{
			width += Advance(c, size, font);
		}
		return width;
	}

	/// <summary>
	/// How far the pen moves for the character: the font's glyph advance at this size, or a fixed
	/// share of the size without a font or glyph.
	/// </summary>
	static float Advance(char c, int size, Font font)
	{
		if (font != null && font.GetCharacterInfo(c, out var glyph, size))
		{
			return glyph.width;
		}
		return size * fallbackAdvance;
	}

	/// <summary>
	/// The glyph's box from the pen on the baseline: left, top above the baseline, width, height.
	/// </summary>
	static Rect GlyphBox(char c, int size, Font font)
	{
		if (font != null && font.GetCharacterInfo(c, out var glyph, size))
		{
			return new Rect(glyph.vert.x, glyph.vert.y, glyph.vert.width, System.Math.Abs(glyph.vert.height));
		}
		return new Rect(0f, size * fallbackAscent, size * fallbackAdvance, size);
	}

	/// <summary>
	/// Fills the glyph boxes of every line, aligned within the text width, starting at (left, top)
	/// in pixels from the texture's top left: in the shadow colour, or in the text colour shaded from
	/// the top to the bottom colour. Texture rows count from the bottom.
	/// </summary>
	static void DrawLines(Color[] pixels, int texWidth, int texHeight, List<string> lines, float textWidth, float left, float top, float lineHeight, int size, StyleInfo style, bool shadow)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			string line = lines[i];
			float x = left;
			if (style.alignment == TextAlignment.Center)
			{
				x += (textWidth - Measure(line, size, style.font)) * 0.5f;
			}
			else if (style.alignment == TextAlignment.Right)
			{
				x += textWidth - Measure(line, size, style.font);
			}
			float lineTop = top + i * lineHeight;
			float baseline = lineTop + (lineHeight - size) * 0.5f + GlyphBox('M', size, style.font).y;
			foreach (char c in line)
			{
				if (!char.IsWhiteSpace(c))
				{
					Rect box = GlyphBox(c, size, style.font);
					Fill(pixels, texWidth, texHeight, x + box.x, baseline - box.y, box.width, box.height, lineTop, lineHeight, style, shadow);
				}
				x += Advance(c, size, style.font);
			}
		}
	}

	static int Round(float value)
	{
		return (int)System.Math.Round(value);
	}

	static void Fill(Color[] pixels, int texWidth, int texHeight, float x, float y, float width, float height, float lineTop, float lineHeight, StyleInfo style, bool shadow)
	{
		int x0 = Mathf.Max(Round(x), 0);
		int x1 = System.Math.Min(Round(x + width), texWidth);
		int y0 = Mathf.Max(Round(y), 0);
		int y1 = System.Math.Min(Round(y + height), texHeight);
		for (int row = y0; row < y1; row++)
		{
			Color color = style.shadowColor;
			if (!shadow)
			{
				float shade = Mathf.Clamp01((row + 0.5f - lineTop) / lineHeight);
				Color tint = Color.Lerp(style.topColor, style.bottomColor, shade);
				color = new Color(style.textColor.r * tint.r, style.textColor.g * tint.g, style.textColor.b * tint.b, style.textColor.a * tint.a);
			}
			int start = (texHeight - 1 - row) * texWidth;
			for (int column = x0; column < x1; column++)
			{
				pixels[start + column] = color;
			}
		}
	}
}
