// Part of the stand-in for the Unity engine: Light and RenderSettings as data holders (nothing is lit).
namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}

	/// <summary>A light's settings; switching it on and off and its intensity are state the game reads back.</summary>
	public sealed class Light : Behaviour
	{
		LightType _type = LightType.Point;
		float _intensity = 1f;

		public LightType type
		{
			get { return _type; }
			set { _type = value; }
		}

		public float intensity
		{
			get { return _intensity; }
			set { _intensity = value; }
		}
	}

	/// <summary>The scene's render settings.</summary>
	public static class RenderSettings
	{
		static readonly Color defaultAmbient = new Color(0.2f, 0.2f, 0.2f, 1f);

		/// <summary>The scene's ambient light colour.</summary>
		public static Color ambientLight { get; set; } = defaultAmbient;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.onReset += () => ambientLight = defaultAmbient;
		}
	}
}
