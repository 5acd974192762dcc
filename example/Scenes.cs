using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>The build list: each scene is built in code with the objects, components and fields its scripts read.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			// Script Execution Order: the event hub wakes before every script that subscribes in Awake.
			EngineHost.SetExecutionOrder(typeof(GameEvents), -100);
			EngineHost.RegisterScene(0, "Loader", BuildLoader);
			EngineHost.RegisterScene(1, "Menu", BuildMenu);
			EngineHost.RegisterScene(2, "Level", Level.Build);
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
			HUDLayers layers = HudBase("loader");

			var font = new Font("Arial");
			LoadSceneButton play = Tiling<LoadSceneButton>("Play Button", layers.gameObject, "loader", "PLAY", "_play", font);
			play.startAlpha = 0;
			play.defaultAllowSelect = false;

			HUDText label = Text<HUDText>("Loading Label", layers.gameObject, "loader", "LOADER_LABEL", "_loading", font, 24);

			LoadingBar bar = Bar<LoadingBar>("Loading Bar", layers.gameObject, "loader", "LOADER_BAR", "loading bar");
			bar.Label = label;
			bar.textElement = "LOADER_LABEL";
			bar.loadedText = "_loaded";
			bar.playButton = play;
			bar.afterLoadAlpha = 1;
		}

		/// <summary>
		/// Scene 1, the menu, faded in from the loader's black: the hero choice (Perseus or Andromeda, the saved one first)
		/// with its name, attribute bars, XP and XP-level bar and weapon icons, the switch buttons (or Left/Right arrow),
		/// Play, the settings buttons (fullscreen, sound, link, quit in standalone builds only), and the leaderboard on
		/// the right (x 620 to 940; the menu keeps left of x 570).
		/// </summary>
		static void BuildMenu()
		{
			const string Layer = "menu"; // the menu's one HUD layer
			Add<GameEvents>("GameEvents");
			Add<FadeIn>("FadeIn").mode = FaderMode.MESH_FADER;
			// The selection's camera moves: one clip each way per hero, held at their end (CharacterSelection waits for it).
			Camera main = Add<Camera>("Main Camera", "MainCamera");
			main.cullingMask = ~(1 << HudLayer);
			Animation moves = main.gameObject.AddComponent<Animation>();
			foreach (string clip in new[] { "ToPerseusLeft", "ToPerseusRight", "ToAndromedaLeft", "ToAndromedaRight" })
				moves.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.ClampForever }, clip);
			// Where the heroes stand for the camera moves (placeholders: the clips move nothing here).
			new GameObject("Perseus (menu model)").transform.position = new Vector3(-2, 0, 6);
			new GameObject("Andromeda (menu model)").transform.position = new Vector3(2, 0, 6);

			HudCamera();
			Master2D master = Add<Master2D>("Master2D", "Master2D");
			Element(master, "FULLSCREEN_BUTTON", 20, 20, 40, 40);
			Element(master, "SOUND_BUTTON", 70, 20, 40, 40);
			Element(master, "LINK_BUTTON", 400, 20, 160, 40);
			Element(master, "LINK_TEXT", 415, 26, 130, 28);
			Element(master, "CHAR_NAME", 180, 80, 240, 40);
			Element(master, "CHAR_PREV", 100, 250, 48, 48);
			Element(master, "CHAR_NEXT", 452, 250, 48, 48);
			Element(master, "STRENGTH_LABEL", 40, 400, 120, 20);
			Element(master, "STRENGTH_BAR", 160, 402, 170, 16);
			Element(master, "SPEED_LABEL", 40, 426, 120, 20);
			Element(master, "SPEED_BAR", 160, 428, 170, 16);
			Element(master, "CHAR_XP", 40, 452, 120, 20);
			Element(master, "XP_BAR", 160, 454, 170, 16);
			string[] weapons = { "sword", "bow", "power arrow", "throwing knives" };
			for (int i = 0; i < weapons.Length; i++)
				Element(master, "WEAPON_" + i, 350 + 52 * i, 400, 48, 48);
			Element(master, "PLAY_BUTTON", 220, 510, 160, 48);
			Element(master, "PLAY_TEXT", 240, 518, 120, 32);
			Element(master, "QUIT_BUTTON", 20, 540, 120, 40);
			Element(master, "QUIT_TEXT", 35, 546, 90, 28);
			HUDLayers layers = HudBase(Layer);
			Effects.Menu();
			GameObject hud = layers.gameObject;
			var font = new Font("Arial");

			// Built before CharacterSelection, so its own Awake has run when CharacterSelection.Awake hides it (web player).
			QuitApplicationButton quit = Tiling<QuitApplicationButton>("Quit Button", hud, Layer, "QUIT", "_quit", font);
			LoadSceneButton play = Tiling<LoadSceneButton>("Play Button", hud, Layer, "PLAY", "_play", font);
			play.sceneOffset = 1; // scene 2, the level
			HUDLinkButton link = Tiling<HUDLinkButton>("Link Button", hud, Layer, "LINK", "_website", font);
			link.linkText = "_website_url";

			HUDScreenToggle fullscreen = Icon<HUDScreenToggle>("Fullscreen Button", hud, Layer, "FULLSCREEN_BUTTON", "fullscreen");
			AVButtonsCheckFullscreen check = Add<AVButtonsCheckFullscreen>("Fullscreen Check");
			check.fullscreenButton = fullscreen;
			check.disableFullscreenForPlatforms = new[] { RuntimePlatform.WindowsWebPlayer, RuntimePlatform.OSXWebPlayer };
			check.gameObject.AddComponent<ToggleFullScreen>().toggleButtons = new[] { KeyCode.F };
			HUDSoundIcon sound = Icon<HUDSoundIcon>("Sound Button", hud, Layer, "SOUND_BUTTON", "sound on");
			sound.toggleNormalBackground = Art("sound off", 64, 64);
			sound.toggleHoverBackground = Art("sound off hover", 64, 64);
			Add<StandaloneQuitInput>("StandaloneQuitInput");

			// The arrow keys are the switch buttons' own select keys (which leaves them out of ButtonManager's navigation).
			SwitchCharButton previous = Icon<SwitchCharButton>("Previous Hero", hud, Layer, "CHAR_PREV", "arrow left");
			previous.mode = CycleMode.Prev;
			previous.selectKey = new[] { KeyCode.LeftArrow };
			SwitchCharButton next = Icon<SwitchCharButton>("Next Hero", hud, Layer, "CHAR_NEXT", "arrow right");
			next.mode = CycleMode.Next;
			next.selectKey = new[] { KeyCode.RightArrow };
			Text<CharacterNameDisplay>("Hero Name", hud, Layer, "CHAR_NAME", "", font, 32);
			Text<HUDText>("Strength Label", hud, Layer, "STRENGTH_LABEL", "_strength", font, 16);
			Text<HUDText>("Speed Label", hud, Layer, "SPEED_LABEL", "_speed", font, 16);
			Text<CharacterXP>("Hero XP", hud, Layer, "CHAR_XP", "", font, 16);
			Bar<AttributeBar>("Strength Bar", hud, Layer, "STRENGTH_BAR", "strength bar").attributeType = CharacterAttributeType.STRENGTH;
			Bar<AttributeBar>("Speed Bar", hud, Layer, "SPEED_BAR", "speed bar").attributeType = CharacterAttributeType.SPEED;
			Bar<CharacterProgressBar>("XP Level Bar", hud, Layer, "XP_BAR", "xp level bar");
			MenuWeaponIcons icons = Hud<MenuWeaponIcons>("Weapon Icons", hud);
			icons.layer = Layer;
			int[] requiredLevel = { 1, 1, 2, 3 };
			for (int i = 0; i < weapons.Length; i++)
			{
				var element = new MenuWeaponIcons.IndividualElement { element2D = "WEAPON_" + i };
				element.perseusTexture = Art("perseus " + weapons[i], 64, 64);
				element.andromedaTexture = Art("andromeda " + weapons[i], 64, 64);
				icons.elementMappers.Add(new MenuWeaponIcons.WeaponIconSettings { requiredLvl = requiredLevel[i], icons = { element } });
			}

			CharacterSelection selection = Add<CharacterSelection>("CharacterSelection", "CharacterSelection");
			selection.cameraAnimation = moves;
			selection.quitButton = quit;
			selection.characters = Heroes;
			Leaderboard.Build(master.gameObject, hud);
		}

		/// <summary>The heroes, as the menu offers them and the level's prefabs are built from them.</summary>
		public static CharacterSelectionInfo[] Heroes
		{
			get { return new[] { Hero(CharacterId.Perseus, 0.8f, 0.5f), Hero(CharacterId.Andromeda, 0.5f, 0.8f) }; }
		}

		/// <summary>A hero of the menu: its name as a translation key, its attributes and the camera moves that show it.</summary>
		static CharacterSelectionInfo Hero(CharacterId id, float strength, float speed)
		{
			var info = new CharacterSelectionInfo { id = id, name = "_" + id, selectionAnimationLeft = "To" + id + "Left", selectionAnimationRight = "To" + id + "Right" };
			info.attributes.Add(new CharacterAttribute { type = CharacterAttributeType.STRENGTH, value = strength });
			info.attributes.Add(new CharacterAttribute { type = CharacterAttributeType.SPEED, value = speed });
			return info;
		}
	}
}
