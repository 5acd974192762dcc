using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>The build list: each scene is built in code with the objects, components and fields its jobs read.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			// Script Execution Order: the event hub wakes before every script that subscribes in Awake.
			EngineHost.SetExecutionOrder(typeof(GameEvents), -100);
			EngineHost.RegisterScene(0, "Loader", BuildLoader);
			EngineHost.RegisterScene(1, "Menu", BuildMenu);
		}

		/// <summary>
		/// Scene 0, where the game starts: the initializers read the page parameters, the texts and the images; the
		/// loading bar fills as the next level streams in, then the Play button shows and loads it.
		/// </summary>
		static void BuildLoader()
		{
			var init = new GameObject("LevelInitialization");
			Localization localization = init.AddComponent<Localization>();
			ExternalImages images = init.AddComponent<ExternalImages>();
			images.imagesToLoad.Add(new ExternalImages.Image { identifier = "logo", fileName = "logo.png" });
			init.AddComponent<LevelInitialization>().initializers = new List<Initializer> { localization, images };

			Add<GameEvents>("GameEvents");
			Add<FadeIn>("FadeIn").mode = FaderMode.MESH_FADER;
			HudCamera();
			Master2D master = Add<Master2D>("Master2D", "Master2D");
			Element(master, "LOADER_BAR", 280, 380, 400, 24);
			Element(master, "LOADER_LABEL", 280, 410, 400, 24);
			Element(master, "PLAY_BUTTON", 400, 450, 160, 48);
			Element(master, "PLAY_TEXT", 420, 458, 120, 32);
			Add<TextGenerator>("TextGenerator", "TextGenerator");
			Add<ButtonManager>("ButtonManager", "ButtonManager").selectKeys = new List<KeyCode> { KeyCode.Return, KeyCode.Space };
			HUDLayers layers = Add<HUDLayers>("HUD", "HUD");
			layers.hudlayers = new[] { new HUDLayers.HUDLayer { id = "loader" } };

			var font = new Font("Arial");
			LoadSceneButton play = Hud<LoadSceneButton>("Play Button", layers.gameObject);
			play.layer = "loader";
			play.startAlpha = 0;
			play.defaultAllowSelect = false;
			play.selectKey = new KeyCode[0];
			play.elemBackground = "PLAY_BUTTON";
			play.elemText = "PLAY_TEXT";
			play.text = "_play";
			play.font = font;
			play.quality = 32;
			play.leftTexture = Art("play button left", 16, 64);
			play.rightTexture = Art("play button right", 16, 64);
			play.normalBackground = Art("play button", 128, 64);
			play.leftTextureHover = Art("play button left hover", 16, 64);
			play.rightTextureHover = Art("play button right hover", 16, 64);
			play.hoverBackground = Art("play button hover", 128, 64);

			HUDText label = Hud<HUDText>("Loading Label", layers.gameObject);
			label.layer = "loader";
			label.element2D = "LOADER_LABEL";
			label.font = font;
			label.quality = 24;
			label.startText = "_loading";

			LoadingBar bar = Hud<LoadingBar>("Loading Bar", layers.gameObject);
			bar.layer = "loader";
			bar.element2D = "LOADER_BAR";
			bar.foreground = Art("loading bar", 256, 16);
			bar.mask = Art("loading bar mask", 256, 16);
			bar.startProgress = 0;
			bar.Label = label;
			bar.textElement = "LOADER_LABEL";
			bar.loadedText = "_loaded";
			bar.playButton = play;
			bar.afterLoadAlpha = 1;
		}

		/// <summary>Scene 1, the menu: a placeholder until the menu is built; it fades in from the loader's black.</summary>
		static void BuildMenu()
		{
			Add<Camera>("Main Camera", "MainCamera");
			Add<FadeIn>("FadeIn").mode = FaderMode.MESH_FADER;
		}
	}
}
