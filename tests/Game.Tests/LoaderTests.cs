/*
 * Drives scene 0 frame by frame through the engine host and checks the loading bar and the Play
 * button. Start must run first: it fills the bar and play fields that Progress and PlayCentre
 * read. Each test advances frames, then checks the fill, the button's state or which level loaded.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The loader's bar fills as the menu streams in, then the Play button, chosen by mouse or keys, loads it.</summary>
	public class LoaderTests : GameTest
	{
		LoadingBar bar;
		LoadSceneButton play;

		/// <summary>Scene 0 loaded and run for this many frames.</summary>
		void Start(int frames)
		{
			EngineHost.LoadFirst();
			bar = Object.FindObjectOfType<LoadingBar>();
			play = Object.FindObjectOfType<LoadSceneButton>();
			EngineHost.Step(frames);
		}

		/// <summary>The bar's fill, as its icon's progress-bar material holds it.</summary>
		float Progress()
		{
			return bar.GetComponentInChildren<HUDIcon>().overrideMaterial.GetFloat("_AlphaCut");
		}

		void ClickAt(Vector2 point)
		{
			EngineHost.Click(point.x, point.y);
		}

		Vector2 PlayCentre()
		{
			return Math.Center(Master2D.Rectangle(play.elemBackground));
		}

		[Fact]
		public void TheBarFillsAsTheMenuStreamsInThenPlayLoadsIt()
		{
			Start(30);
			// At 30 frames the bar is part-filled and the button refuses selection; after 40 more
			// it is full, selectable and hovered.
			Assert.InRange(Progress(), 0.3f, 0.7f);
			Assert.False(play.allowSelect);
			EngineHost.Step(40);
			Assert.Equal(1f, Progress());
			Assert.True(play.allowSelect);
			Assert.Equal(HUDButton.State.Hover, play.state);
			ClickAt(PlayCentre());
			EngineHost.Step(40);
			Assert.Equal(1, Application.loadedLevel);
		}

		[Fact]
		public void AClickOutsideTheButtonDoesNothing()
		{
			Start(70);
			// An offset of 100 in y from the centre is taken to land outside the button.
			ClickAt(PlayCentre() + new Vector2(0, 100));
			EngineHost.Step(40);
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(HUDButton.State.Normal, play.state);
			Assert.True(play.allowSelect);
		}

		[Fact]
		public void ArrowKeysSelectPlayAndTheSelectKeyClicksIt()
		{
			Start(70);
			// A click away from the button first clears its hover, so the later Hover comes from
			// the arrow key alone.
			ClickAt(new Vector2(20, 20));
			EngineHost.Step();
			Assert.Equal(HUDButton.State.Normal, play.state);
			EngineHost.Hold("Vertical=-1");
			EngineHost.Step();
			EngineHost.Release("Vertical=-1");
			EngineHost.Step();
			Assert.Equal(HUDButton.State.Hover, play.state);
			EngineHost.Hold("Return");
			EngineHost.Step();
			EngineHost.Release("Return");
			EngineHost.Step(40);
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
