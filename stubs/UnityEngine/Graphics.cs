// Part of the stand-in for the Unity engine: Graphics, GL and SystemInfo (drawing calls that draw nothing; a capable device).
namespace UnityEngine
{
	/// <summary>Drawing into textures; nothing is drawn, only the active target changes.</summary>
	public static class Graphics
	{
		/// <summary>Copies source into dest through the material's shader: here dest just becomes the active target.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			RenderTexture.active = dest;
		}
	}

	/// <summary>Immediate-mode drawing; every call is accepted and nothing is recorded.</summary>
	public static class GL
	{
		public const int QUADS = 7;

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void MultMatrix(Matrix4x4 mat)
		{
		}

		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Color(Color c)
		{
		}

		public static void TexCoord(Vector3 v)
		{
		}

		public static void Vertex(Vector3 v)
		{
		}
	}

	/// <summary>The graphics device: a capable one.</summary>
	public static class SystemInfo
	{
		public static bool supportsImageEffects
		{
			get { return true; }
		}
	}
}
