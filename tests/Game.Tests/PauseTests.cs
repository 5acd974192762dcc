/*
 * Pauses a level that has its enemies with Escape, then checks that time and enemy positions hold
 * still. It then resumes, and returns to the menu, by clicking named HUD elements. This Click does
 * not step, so each call is followed by its own EngineHost.Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Escape pauses the level (time and enemies stop), Resume restores time, Menu goes back with time running.</summary>
	public class PauseTests : GameTest
	{
		static void Click(string element)
		{
			Vector2 c = Math.Center(Master2D.Rectangle(element));
			EngineHost.Click(c.x, c.y);
		}

		[Fact]
		public void EscapeStopsTimeResumeRestoresItAndMenuLoadsWithTimeRunning()
		{
			LevelTests.LoadLevel(CharacterId.Perseus, true);
			EngineHost.Step(30);
			Press("Escape", 20);
			Assert.Equal(0f, Time.timeScale);
			Vector3[] before = Object.FindObjectsOfType<Combatant>().Select(c => c.position).ToArray();
			EngineHost.Step(30);
			// With timeScale at 0, these 30 frames must leave every combatant exactly where it
			// was; the arrays are compared element by element in FindObjectsOfType order.
			Assert.Equal(before, Object.FindObjectsOfType<Combatant>().Select(c => c.position).ToArray());

			Click("RESUME_BUTTON");
			EngineHost.Step(20);
			Assert.Equal(1f, Time.timeScale);
			HUDLayers layers = Object.FindObjectOfType<HUDLayers>();
			// After Resume the level layer is fully shown (alpha 1) and the results layer hidden
			// (alpha 0).
			Assert.Equal(new[] { 1f, 0f }, new[] { layers.GetAlpha("level"), layers.GetAlpha(Example.Results.Layer) });

			Press("Escape", 20);
			Click("MENU_BUTTON");
			EngineHost.Step(40);
			Assert.Equal(1, Application.loadedLevel);
			// Going to the menu from the pause must leave timeScale back at 1.
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
