// Part of the stand-in for the Unity engine: textures as data holders (size, wrap mode, pixels, PNG/JPEG header sizes).
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	/// <summary>Base of the textures; nothing is drawn, only the size and settings are kept.</summary>
	public class Texture : Object
	{
		internal int w;
		internal int h;

		protected Texture()
		{
			name = "";
		}

		public int width
		{
			get { return w; }
		}

		public int height
		{
			get { return h; }
		}

		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A texture whose pixels live in memory; LoadImage reads only the size from a PNG or JPEG header.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			if (width < 0 || height < 0)
				throw new ArgumentException("Texture has out of range width / height");
			Resize(width, height);
		}

		void Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		/// <summary>Replaces every pixel, row by row from the bottom left; the array must hold width × height colours.</summary>
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>A copy of every pixel, row by row from the bottom left.</summary>
		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		/// <summary>Sets one pixel; a point outside the texture is ignored.</summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				pixels[y * w + x] = color;
		}

		/// <summary>One pixel; a point outside the texture repeats or clamps as wrapMode says.</summary>
		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0)
				return Color.clear;
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Mathf.Clamp(x, 0, w - 1);
				y = Mathf.Clamp(y, 0, h - 1);
			}
			else
			{
				x = ((x % w) + w) % w;
				y = ((y % h) + h) % h;
			}
			return pixels[y * w + x];
		}

		/// <summary>Uploads the pixels; nothing to do here.</summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		/// <summary>Takes the size of a PNG or JPEG image, every pixel transparent black; false (texture unchanged) for other bytes.</summary>
		public bool LoadImage(byte[] data)
		{
			int width, height;
			if (!ReadPngSize(data, out width, out height) && !ReadJpegSize(data, out width, out height))
				return false;
			Resize(width, height);
			return true;
		}

		static int BigEndian(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 8) | d[at + i];
			return v;
		}

		/// <summary>The size in the IHDR chunk, which follows the 8-byte signature.</summary>
		static bool ReadPngSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (d == null || d.Length < 24)
				return false;
			for (int i = 0; i < signature.Length; i++)
				if (d[i] != signature[i])
					return false;
			if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R')
				return false;
			width = BigEndian(d, 16, 4);
			height = BigEndian(d, 20, 4);
			return width > 0 && height > 0;
		}

		/// <summary>The size in the first start-of-frame segment (baseline SOF0 or progressive SOF2 and the other SOFn).</summary>
		static bool ReadJpegSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int at = 2;
			while (at + 1 < d.Length)
			{
				if (d[at] != 0xFF)
					return false;
				byte marker = d[at + 1];
				at += 2;
				if (marker == 0xFF)
				{
					at--;
					continue;
				}
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
					continue;
				if (marker == 0xD9 || marker == 0xDA || at + 2 > d.Length)
					return false;
				int length = BigEndian(d, at, 2);
				bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (startOfFrame)
				{
					if (length < 7 || at + 7 > d.Length)
						return false;
					height = BigEndian(d, at + 3, 2);
					width = BigEndian(d, at + 5, 2);
					return width > 0 && height > 0;
				}
				if (length < 2)
					return false;
				at += length;
			}
			return false;
		}
	}
}
