/*
 * Checks the hero-selection menu in scene 1 through clicks and key presses. The buttons and arrow
 * keys switch CharacterSelection.selectedCharacter, and the displays follow. The choice survives a
 * NewRun that reuses the same prefs file, and Play loads scene 2 and reports the hero to the host
 * page. The sound, fullscreen and quit controls act on the settings and the host. Each test calls
 * LoadMenu first. Click finds an element's rectangle by name through Master2D, clicks its centre
 * and steps 35 frames, the same wait the key presses use, before Shown reads the displays into one
 * string.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu's hero choice, saved for the next run; its settings buttons; Play tells the page the hero.</summary>
	public class MenuTests : GameTest
	{
		/// <summary>Scene 1 loaded straight after scene 0 and run until its texts show.</summary>
		static void LoadMenu()
		{
			EngineHost.LoadFirst();
			Application.LoadLevel(1);
			EngineHost.Step(20);
		}

		static void Click(string element)
		{
			Vector2 c = Math.Center(Master2D.Rectangle(element));
			EngineHost.Click(c.x, c.y);
			EngineHost.Step(35);
		}

		static T Named<T>(string name) where T : Component
		{
			// Single throws when no component of the type has this name, or when more than one
			// does, so each name looked up here must be unique in the scene.
			return Object.FindObjectsOfType<T>().Single(c => c.name == name);
		}

		static float Fill(HUDBar bar)
		{
			// A bar's fill is read from its icon's material cutoff value, not from the bar
			// component itself. Perseus's strength, for example, reads 0.8.
			return bar.GetComponentInChildren<HUDIcon>().overrideMaterial.GetFloat("_AlphaCut");
		}

		/// <summary>The selected hero as the menu shows it: name, XP label, XP-level bar, strength bar, third weapon icon and its alpha.</summary>
		static string Shown()
		{
			float xpLevel = Fill(Named<CharacterProgressBar>("XP Level Bar")), strength = Fill(Named<AttributeBar>("Strength Bar"));
			// The third mapper's first icon. Its alpha differs by hero: 0.2 for Perseus and 1 for
			// Andromeda.
			HUDIcon weapon = Object.FindObjectOfType<MenuWeaponIcons>().elementMappers[2].icons[0].icon;
			// Invariant formatting writes floats such as 0.2 with a dot on any machine culture, so
			// the expected strings match.
			return System.FormattableString.Invariant($"{CharacterSelection.selectedCharacter.id} / {Named<CharacterNameDisplay>("Hero Name").displayText} / {Named<CharacterXP>("Hero XP").displayText} / {xpLevel} / {strength} / {weapon.texture.name} / {weapon.alpha}");
		}

		[Fact]
		public void TheButtonsSwitchTheHeroAndWhatIsShown()
		{
			// The XP is saved before the menu loads. Andromeda then shows 150 XP and a 0.2
			// XP-level fill, while Perseus keeps 0.
			PlayerSaveData.SetXPFor("Andromeda", 150);
			LoadMenu();
			Assert.Equal("Perseus / Perseus / 0 XP / 0 / 0.8 / perseus power arrow / 0.2", Shown());
			Click("CHAR_NEXT");
			Assert.Equal("Andromeda / Andromeda / 150 XP / 0.2 / 0.5 / andromeda power arrow / 1", Shown());
			Click("CHAR_PREV");
			Assert.Equal("Perseus / Perseus / 0 XP / 0 / 0.8 / perseus power arrow / 0.2", Shown());
		}

		[Fact]
		public void TheArrowKeysSwitchTheHero()
		{
			LoadMenu();
			Press("RightArrow", 35);
			Assert.StartsWith("Andromeda / Andromeda / 0 XP / 0 / 0.5 / andromeda", Shown());
			Press("LeftArrow", 35);
			Assert.StartsWith("Perseus / Perseus / 0 XP / 0 / 0.8 / perseus", Shown());
		}

		[Fact]
		public void TheChoiceIsSavedAndPreselectedOnTheNextRun()
		{
			// A fresh temp file for each run keeps saved choices from other tests out; it is
			// deleted at the end.
			string file = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid() + ".prefs");
			NewRun(file);
			LoadMenu();
			Press("RightArrow", 35);

			// A second run on the same prefs file must read back the choice the first run saved.
			NewRun(file);
			LoadMenu();
			Assert.StartsWith("Andromeda / Andromeda", Shown());
			File.Delete(file);
		}

		[Fact]
		public void PlayStartsTheLevelAndTellsThePageTheHero()
		{
			LoadMenu();
			Press("RightArrow", 35);
			Click("PLAY_BUTTON");
			// Extra frames let the level load finish before loadedLevel is read.
			EngineHost.Step(5);
			Assert.Equal(2, Application.loadedLevel);
			// The page must have received exactly this one tracking call, naming the hero chosen
			// by the arrow key.
			Assert.Equal("['_trackEvent', 'UnityEvent', 'Character selected', 'Andromeda', 1]", Example.Host.page.tracked.Single());
		}

		[Fact]
		public void TheSoundButtonTurnsTheSoundOffAndOn()
		{
			LoadMenu();
			Click("SOUND_BUTTON");
			Assert.Equal(AudioMode.OFF, GameSettings.audioMode);
			Assert.True(Object.FindObjectOfType<HUDSoundIcon>().toggled);
			Click("SOUND_BUTTON");
			Assert.Equal(AudioMode.ON, GameSettings.audioMode);
		}

		[Fact]
		public void TheFullscreenButtonAndKeyToggleFullScreen()
		{
			LoadMenu();
			Click("FULLSCREEN_BUTTON");
			Assert.True(Screen.fullScreen);
			Press("F", 35);
			Assert.False(Screen.fullScreen);
		}
	
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void QuitButtonAndEscapeEndOnlyAStandaloneBuild(bool standalone)
		{
			// Starts the host as a standalone build or not. The quit button is selectable, and a
			// quit request is made, only in the standalone case.
			Example.Host.Start(null, false, null, standalone);
			LoadMenu();
			Assert.Equal(standalone, Named<QuitApplicationButton>("Quit Button").allowSelect);
			Press("Escape", 35);
			Assert.Equal(standalone, EngineHost.quitRequested);
			// Cleared so that the button's request is checked on its own, apart from the one
			// Escape made.
			EngineHost.quitRequested = false;
			Click("QUIT_BUTTON");
			Assert.Equal(standalone, EngineHost.quitRequested);
		}
	}
}
