using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Posting the score from the results screen: Facebook login, the game server's score store, the feed story.</summary>
	public class FacebookTests : GameTest
	{
		readonly List<GameEventType> events = new List<GameEventType>();

		/// <summary>The results screen's poster, after a hit of 1234 points as Andromeda, raises PostToFacebook; the events are kept.</summary>
		void Post(string loginUser)
		{
			Example.Host.page.facebook.loginUser = loginUser;
			CharacterSelection.selectedCharacter = new CharacterSelectionInfo { id = CharacterId.Andromeda, name = "_Andromeda" };
			new GameObject("events").AddComponent<GameEvents>();
			new GameObject("scoring") { tag = "Scoring" }.AddComponent<Scoring>();
			new GameObject("poster").AddComponent<FacebookScorePoster>();
			var hero = new GameObject("hero");
			hero.SetActive(false);
			var player = hero.AddComponent<Combatant>();
			player.combatantType = CombatantType.Player;
			EngineHost.Step();
			GameEvents.gameStateEvent.Subscribe(events.Add);
			GameEvents.damageEvent.Invoke(new DamageInfo(DamageType.melee, 1234, player));
			GameEvents.OnGameStateEvent(GameEventType.PostToFacebook);
			EngineHost.Step(30);
		}

		[Theory]
		[InlineData(false, GameEventType.FacebookSuccess)]
		[InlineData(true, GameEventType.FacebookFail)]
		public void TheScoreIsStoredThenTheStoryPosted(bool feedFails, GameEventType outcome)
		{
			// A server of its own, so the shared score store the leaderboard tests read stays as it is.
			string web = Example.Host.WebFolder(), scores = Path.Combine(Path.GetTempPath(), "game-scores-" + Guid.NewGuid() + ".json");
			using (var server = new GameServer.Server(web, Path.Combine(web, "..", "stubs", "GameServer", "users.json"), scores))
			{
				EngineHost.Configure(RuntimePlatform.WindowsWebPlayer, server.baseAddress + "game.unity3d", web);
				Example.Host.page.facebook.feedFails = feedFails;
				Post("1003");
			}
			Assert.Equal(new[] { GameEventType.PostToFacebook, outcome }, events);
			Assert.Equal("[{\"uid\":\"1003\",\"score\":1234,\"character\":1}]", File.ReadAllText(scores));
			File.Delete(scores);
			if (feedFails)
				Assert.Empty(Example.Host.page.facebook.posts);
			else
				Assert.Equal("I scored 1234 points as Andromeda. Can you beat me?", Assert.Single(Example.Host.page.facebook.posts).fields["description"]);
		}

		[Fact]
		public void ACancelledLoginIsReportedAndNothingIsPosted()
		{
			Post(null);
			Assert.Equal(new[] { GameEventType.PostToFacebook, GameEventType.FacebookCancel }, events);
			Assert.Empty(Example.Host.page.facebook.posts);
			Assert.False(Facebook.IsLoggedIn());
		}
	}
}
