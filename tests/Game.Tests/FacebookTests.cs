/*
 * The level's results screen and its post button are checked here. ShowResults plays Andromeda's
 * level to the results with a known 1234-point hit while recording game-state events. Post chooses
 * who answers the page SDK's login dialog, then clicks the button. The tests then compare the
 * recorded events, the notice text, the button state, the score store and the SDK's posts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The level's results after the final cutscene; Post stores the score on the game server and posts the story through the page's Facebook SDK.</summary>
	public class FacebookTests : GameTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this list starts empty every time.
		/// </summary>
		readonly List<GameEventType> events = new List<GameEventType>();

		/// <summary>Andromeda's level with a hit of 1234 points, finished as its last phase does, until the results show.</summary>
		void ShowResults()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Andromeda);
			GameEvents.gameStateEvent.Subscribe(events.Add);
			// Invoking the damage event directly gives a score of 1234, which the results later
			// show as "Score 1234".
			GameEvents.damageEvent.Invoke(new DamageInfo(DamageType.melee, 1234, hero.combatant));
			LevelTests.PlayFinalCutscene();
			// The loop waits up to 600 frames for ShowResults, then 150 more frames let the
			// results screen settle.
			for (int i = 0; i < 600 && !events.Contains(GameEventType.ShowResults); i++)
				EngineHost.Step();
			EngineHost.Step(150);
		}

		static TriggerGameEventButton PostButton
		{
			get { return UnityEngine.Object.FindObjectOfType<TriggerGameEventButton>(); }
		}

		static string Notice()
		{
			// The notice read is the display text of the first element set.
			return UnityEngine.Object.FindObjectOfType<HUDNotifications>().elementSets[0].text.displayText;
		}

		void Post(string loginUser)
		{
			// A null login user makes the page's SDK answer FB_Login with REQUEST_CANCELLED.
			Example.Host.page.facebook.loginUser = loginUser;
			Vector2 c = Math.Center(Master2D.Rectangle("POST_BUTTON"));
			EngineHost.Click(c.x, c.y);
			EngineHost.Step(30);
		}

		[Theory]
		[InlineData(false, GameEventType.FacebookSuccess, "Your score is posted!")]
		[InlineData(true, GameEventType.FacebookFail, "Posting failed")]
		public void TheResultsShowTheScoreAndPostStoresItThenPostsTheStory(bool feedFails, GameEventType outcome, string notice)
		{
			// A server of its own, so the shared score store the leaderboard tests read stays as it is.
			string web = Example.Host.WebFolder(), scores = Path.Combine(Path.GetTempPath(), "game-scores-" + Guid.NewGuid() + ".json");
			using (var server = new GameServer.Server(web, Path.Combine(web, "..", "stubs", "GameServer", "users.json"), scores))
			{
				EngineHost.Configure(RuntimePlatform.WindowsWebPlayer, server.baseAddress + "game.unity3d", web);
				Example.Host.page.facebook.feedFails = feedFails;
				ShowResults();
				Assert.Equal("Score 1234", UnityEngine.Object.FindObjectsOfType<HUDText>().Single(t => t.name == "Score Result").displayText);
				// An alpha of 1 means the post button is shown.
				Assert.Equal(1f, PostButton.alpha);
				Post("1003");
			}
			// Everything from PostToFacebook onward must be exactly that event followed by the
			// outcome, for example PostToFacebook then FacebookFail when the feed refuses.
			Assert.Equal(new[] { GameEventType.PostToFacebook, outcome }, events.SkipWhile(e => e != GameEventType.PostToFacebook));
			Assert.Equal(notice, Notice());
			// After a failure the button can be pressed again; after a success it cannot.
			Assert.Equal(feedFails, PostButton.allowSelect);
			// The server's store holds a single record with the logged-in uid and the 1234 score,
			// whether or not the feed post succeeded.
			Assert.Equal("[{\"uid\":\"1003\",\"score\":1234,\"character\":1}]", File.ReadAllText(scores));
			File.Delete(scores);
			// With feedFails set, the SDK refuses POST /me/feed and stores nothing.
			if (feedFails)
				Assert.Empty(Example.Host.page.facebook.posts);
			else
				Assert.Equal("I scored 1234 points as Andromeda. Can you beat me?", Assert.Single(Example.Host.page.facebook.posts).fields["description"]);
		}

		[Fact]
		public void ACancelledLoginIsReportedAndNothingIsPosted()
		{
			ShowResults();
			Post(null);
			Assert.Equal(new[] { GameEventType.PostToFacebook, GameEventType.FacebookCancel }, events.SkipWhile(e => e != GameEventType.PostToFacebook));
			Assert.Equal("Posting failed", Notice());
			Assert.True(PostButton.allowSelect);
			Assert.Empty(Example.Host.page.facebook.posts);
			// A cancelled login leaves no Facebook session behind.
			Assert.False(Facebook.IsLoggedIn());
		}

		[Fact]
		public void ADestroyedPosterNoLongerAnswersThePostEvent()
		{
			ShowResults();
			UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<FacebookScorePoster>().gameObject);
			EngineHost.Step();
			// The post event is raised directly, with no poster left to handle it. It must neither
			// fail to start a coroutine nor post anything.
			GameEvents.OnGameStateEvent(GameEventType.PostToFacebook);
			EngineHost.Step(30);
			Assert.DoesNotContain(EngineHost.log, l => l.Contains("Coroutine couldn't be started"));
			Assert.Empty(Example.Host.page.facebook.posts);
		}

		[Fact]
		public void AStandaloneBuildHidesThePostButton()
		{
			Example.Host.Start(null, false, null, true);
			ShowResults();
			// An alpha of 0 together with no selection means the post button is hidden and
			// inactive.
			Assert.Equal(0f, PostButton.alpha);
			Assert.False(PostButton.allowSelect);
		}
	}
}
