using UnityEngine;

namespace Example
{
	/// <summary>The build list: each scene is built in code with the objects, components and fields its jobs read.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene(0, "Loader", BuildLoader);
		}

		/// <summary>Scene 0, where the game starts.</summary>
		static void BuildLoader()
		{
		}
	}
}
