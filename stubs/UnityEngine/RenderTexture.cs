// Part of the stand-in for the Unity engine: RenderTexture as a data holder (size, depth buffer, the active target).
namespace UnityEngine
{
	/// <summary>A texture cameras and Graphics.Blit draw into; only its size is kept.</summary>
	public sealed class RenderTexture : Texture
	{
		int _depth;

		/// <summary>A width × height target with a depth buffer of that many bits (0, 16 or 24).</summary>
		public RenderTexture(int width, int height, int depth)
		{
			w = width;
			h = height;
			_depth = depth;
		}

		/// <summary>Bits of the depth buffer.</summary>
		public int depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		/// <summary>The target drawing goes to; null is the screen.</summary>
		public static RenderTexture active { get; set; }

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.onReset += () => active = null;
		}
	}
}
