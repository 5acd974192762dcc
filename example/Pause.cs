using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The level's pause: the pause button (or Escape) on the level's HUD, and the pause layer with its title, Resume and
	/// a button back to the menu; the main camera's vignetting darkens the game behind it.
	/// </summary>
	public static class Pause
	{
		public const string Layer = "pause";

		public static void Build(Master2D master, HUDLayers layers, Camera main)
		{
			HiddenLayer(layers, Layer);
			Element(master, "PAUSE_BUTTON", 900, 20, 40, 40);
			Element(master, "PAUSE_TITLE", 380, 200, 200, 40);
			Element(master, "RESUME_BUTTON", 380, 280, 200, 48);
			Element(master, "RESUME_TEXT", 400, 288, 160, 32);
			Element(master, "MENU_BUTTON", 380, 350, 200, 48);
			Element(master, "MENU_TEXT", 400, 358, 160, 32);
			main.gameObject.AddComponent<MappedVignetting>().shader = Shader.Find("Hidden/Mapped Vignetting");

			GameObject hud = layers.gameObject;
			var font = new Font("Arial");
			BreakButton pause = Icon<BreakButton>("Pause Button", hud, "level", "PAUSE_BUTTON", "pause");
			pause.selectKey = new[] { KeyCode.Escape };
			PauseScreen screen = Hud<PauseScreen>("Pause Screen", hud);
			screen.tag = "PauseScreen";
			screen.targetLayer = Layer;
			screen.fadeDuration = 0.3f;
			Text<HUDText>("Pause Title", screen.gameObject, Layer, "PAUSE_TITLE", "_paused", font, 32);
			Tiling<ResumeGameButton>("Resume Button", screen.gameObject, Layer, "RESUME", "_resume", font);
			LoadSceneButton menu = Tiling<LoadSceneButton>("Menu Button", screen.gameObject, Layer, "MENU", "_menu", font);
			menu.sceneOffset = -1;
			menu.fadeOutTime = 0.5f;
		}
	}
}
