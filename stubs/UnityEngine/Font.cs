// Part of the stand-in for the Unity engine: Font, with steady made-up glyph metrics for laying text out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// One glyph of a font, with the fields of Unity 4's CharacterInfo (the game defines its own CharacterInfo, hence the name).
	/// Pixels at the size asked for; vert is relative to the pen on the baseline: x is the left edge, y the top above the
	/// baseline, height negative (the box goes down from the top); width is the advance to the next glyph.
	/// </summary>
	public struct FontCharacterInfo
	{
		/// <summary>The character (its Unicode value).</summary>
		public int index;
		/// <summary>Where the glyph sits in the font texture (a notional 16 × 16 grid here).</summary>
		public Rect uv;
		/// <summary>The glyph's box, relative to the pen on the baseline.</summary>
		public Rect vert;
		/// <summary>How far the pen moves after this glyph.</summary>
		public float width;
		/// <summary>The pixel size the glyph was made at (0 for a font with fixed glyphs).</summary>
		public int size;
		public FontStyle style;
		/// <summary>True when the glyph lies rotated in the texture; never here.</summary>
		public bool flipped;
	}

	/// <summary>
	/// A font. Nothing is rasterised: a dynamic font (the default) makes every printable character, at any size, with
	/// metrics from a fixed table (narrow, normal and wide letters; bold 10 % wider); a glyph's box spans the size in
	/// pixels, 0.8 of it above the baseline. As in Unity, a dynamic font's glyph is there only after
	/// RequestCharactersInTexture asked for it at that size and style. Setting characterInfo makes a font of just those glyphs.
	/// </summary>
	public sealed class Font : Object
	{
		/// <summary>The size used when a size of 0 is asked for, like a font asset's import size.</summary>
		internal const int defaultSize = 16;

		FontCharacterInfo[] fixedGlyphs;
		readonly List<FontCharacterInfo> inTexture = new List<FontCharacterInfo>();

		public Font()
			: this("")
		{
		}

		/// <summary>A dynamic font of that name (Unity looks the name up among the system's fonts).</summary>
		public Font(string name)
		{
			this.name = name;
			fontNames = new[] { name };
		}

		/// <summary>The system font names a dynamic font is made from.</summary>
		public string[] fontNames { get; set; }

		/// <summary>The glyphs the font has in its texture: a dynamic font's requested glyphs, or the fixed glyphs set here.</summary>
		public FontCharacterInfo[] characterInfo
		{
			get { return fixedGlyphs != null ? (FontCharacterInfo[])fixedGlyphs.Clone() : inTexture.ToArray(); }
			set { fixedGlyphs = value; }
		}

		/// <summary>Whether the font can show this character (a dynamic font: every printable one).</summary>
		public bool HasCharacter(char c)
		{
			if (fixedGlyphs != null)
				return fixedGlyphs.Any(g => g.index == c);
			return !char.IsControl(c);
		}

		/// <summary>Puts these characters, at this pixel size (0: the font's own) and style, into the font texture.</summary>
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
		{
			if (fixedGlyphs != null || characters == null)
				return;
			int s = size > 0 ? size : defaultSize;
			foreach (char c in characters)
			{
				if (!HasCharacter(c) || inTexture.Any(g => g.index == c && g.size == s && g.style == style))
					continue;
				inTexture.Add(MakeGlyph(c, s, style, inTexture.Count));
			}
		}

		/// <summary>The glyph of a character at this size and style; false when it is not in the font texture.</summary>
		public bool GetCharacterInfo(char ch, out FontCharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
		{
			if (fixedGlyphs != null)
			{
				foreach (FontCharacterInfo g in fixedGlyphs)
				{
					if (g.index == ch)
					{
						info = g;
						return true;
					}
				}
				info = default(FontCharacterInfo);
				return false;
			}
			int s = size > 0 ? size : defaultSize;
			foreach (FontCharacterInfo g in inTexture)
			{
				if (g.index == ch && g.size == s && g.style == style)
				{
					info = g;
					return true;
				}
			}
			info = default(FontCharacterInfo);
			return false;
		}

		/// <summary>Advance as a share of the size, by the look of the character.</summary>
		static float Advance(char c)
		{
			if (char.IsWhiteSpace(c) || "iljI.,:;!|'`".IndexOf(c) >= 0)
				return 0.28f;
			if ("frt()[]{}-\"/\\".IndexOf(c) >= 0)
				return 0.36f;
			if ("mwMW@%".IndexOf(c) >= 0)
				return 0.85f;
			if (char.IsDigit(c))
				return 0.56f;
			if (char.IsUpper(c))
				return 0.68f;
			if (char.IsLower(c))
				return 0.52f;
			return 0.6f;
		}

		static FontCharacterInfo MakeGlyph(char c, int size, FontStyle style, int slot)
		{
			float factor = Advance(c);
			if (style == FontStyle.Bold || style == FontStyle.BoldAndItalic)
				factor *= 1.1f;
			float advance = Math.Max(1f, (float)Math.Round(factor * size));
			Rect vert = char.IsWhiteSpace(c) ? new Rect(0f, 0f, 0f, 0f) : new Rect(0f, (float)Math.Round(size * 0.8f), advance, -size);
			const float cell = 1f / 16f;
			int col = slot % 16, row = (slot / 16) % 16;
			return new FontCharacterInfo
			{
				index = c,
				uv = new Rect(col * cell, 1f - (row + 1) * cell, cell, cell),
				vert = vert,
				width = advance,
				size = size,
				style = style,
				flipped = false
			};
		}
	}
}
