using System.Collections.Generic;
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

		/// <summary>Scene 0, where the game starts: the initializers read the page parameters, the texts and the images.</summary>
		static void BuildLoader()
		{
			var init = new GameObject("LevelInitialization");
			Localization localization = init.AddComponent<Localization>();
			ExternalImages images = init.AddComponent<ExternalImages>();
			images.imagesToLoad.Add(new ExternalImages.Image { identifier = "logo", fileName = "logo.png" });
			init.AddComponent<LevelInitialization>().initializers = new List<Initializer> { localization, images };
		}
	}
}
