/*
 * Plays the level with a chosen hero against a Cyclops and two Makhai placed by hand, driving
 * input through EngineHost one frame at a time. It checks score events (points, chain and running
 * total), XP awards and each hero's saved XP, the death penalty, and respawning at the last
 * checkpoint. It also covers notice priorities and HUD values. Play records each score and XP
 * event as a line of text for the tests to compare with expected sequences; Fight, StepUntil and
 * Named move frames forward and find objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Score, chain and XP from the level's fights; death, penalty and respawn at the checkpoint; the HUD.</summary>
	public class ScoreTests : GameTest
	{
		/// <summary>
		/// One line per event, written as "points xchain = total" and "xp = total" by the
		/// subscriptions in Play.
		/// </summary>
		readonly List<string> scores = new List<string>(), xp = new List<string>();

		/// <summary>The level with this hero, its score and XP events recorded; only the enemies of that kind kept, if one is named.</summary>
		Character Play(CharacterId hero, CombatantType? only = null)
		{
			// The enemies face along negative z (rotated 180° about y): the Cyclops at z 6, the
			// Makhai at x −5 and 5 with z 4. A named kind is left out by dropping the other kind.
			Character c = LevelTests.LoadLevel(hero);
			// The Cyclops ahead and two Makhai to the sides, without the waves.
			if (only != CombatantType.Makhai)
				Object.Instantiate(Example.Enemies.Cyclops(), new Vector3(0, 0, 6), Quaternion.Euler(0, 180, 0));
			if (only != CombatantType.Cyclops)
				foreach (float x in new[] { -5f, 5f })
					Object.Instantiate(Example.Enemies.Makhai(), new Vector3(x, 0, 4), Quaternion.Euler(0, 180, 0));
			// The subscriptions come after this frame, so nothing raised during it is recorded.
			EngineHost.Step();
			GameEvents.scoreEvent.Subscribe(s => scores.Add(s.score + " x" + s.chainVal + " = " + s.totalScore));
			GameEvents.xpEvent.Subscribe(x => xp.Add(x.xp + " = " + x.totalXP));
			return c;
		}

		/// <summary>For some frames the hero swings at the nearest living enemy within reach (running at it, if told), until it dies.</summary>
		static Combatant Fight(Character hero, int frames, bool run = false)
		{
			Combatant enemy = null;
			// The loop stops at the frame limit or once the current target's health reaches 0.
			for (int f = 0; f < frames && (enemy == null || enemy.health > 0); f++)
			{
				// The nearest living combatant with a brain is picked again every frame; when none
				// is left, `?? enemy` keeps the last one, so the dead enemy is returned.
				enemy = Object.FindObjectsOfType<Combatant>().Where(c => c.brain != null && c.health > 0)
					.OrderBy(c => (c.position - hero.transform.position).magnitude).FirstOrDefault() ?? enemy;
				bool reach = (enemy.position - hero.transform.position).magnitude < 2.2f;
				// Within 2.2 units the hero attacks; otherwise he walks forward only when run is
				// set, and else just waits a frame.
				string input = reach ? "Fire1" : run ? "Vertical=1" : null;
				if (input != null)
					EngineHost.Hold(input);
				EngineHost.Step();
				if (input != null)
					EngineHost.Release(input);
				// After a swing, 18 more frames pass before the next choice so the blow can land.
				if (reach)
					EngineHost.Step(18);
			}
			return enemy;
		}

		static T Named<T>(string name) where T : Component
		{
			// Single throws when no object, or more than one, has that name.
			return Object.FindObjectsOfType<T>().Single(c => c.name == name);
		}

		static float Fill(string bar)
		{
			// A bar's fill is read as the _AlphaCut value on its icon's override material.
			return Named<HUDBar>(bar).GetComponentInChildren<HUDIcon>().overrideMaterial.GetFloat("_AlphaCut");
		}

		static void StepUntil(System.Func<bool> done, int frames)
		{
			// The condition is checked before each step, so nothing is stepped when it already
			// holds; frames caps the wait.
			for (int f = 0; f < frames && !done(); f++)
				EngineHost.Step();
		}

		[Fact]
		public void SuccessiveHitsMultiplyTheScoreUpToFiveTimesAndAHitTakenBreaksTheChain()
		{
			Character hero = Play(CharacterId.Perseus, CombatantType.Cyclops);
			Combatant cyclops = Fight(hero, 300, true);

			Assert.Equal(0, cyclops.health);
			// Points are 40 × (chain + 1) with the chain capped at 4: 40, 80, 120, 160, 200, then
			// 200 twice more, giving totals 40 to 1000. A hit from the Cyclops resets the chain,
			// so the killing blow scores only 40, for 1040.
			Assert.Equal(new[] { "40 x0 = 40", "80 x1 = 120", "120 x2 = 240", "160 x3 = 400", "200 x4 = 600", "200 x4 = 800", "200 x4 = 1000", "40 x0 = 1040" }, scores);
			Assert.Empty(xp); // he had hit the hero before he died
			Assert.Equal(1040, Object.FindObjectOfType<Scoring>().totalScore);
		}

		[Fact]
		public void AChainHitWithinASecondOfTheLastShowsTheChainForItsFullSecond()
		{
			Character hero = Play(CharacterId.Perseus, CombatantType.Cyclops);
			var chainHits = new List<float>();
			GameEvents.scoreEvent.Subscribe(s => { if (s.chainVal > 0) chainHits.Add(Time.time); });
			while (chainHits.Count < 2)
				Fight(hero, 1, true);
			// The message lists the hit times and the current time, in case the two chain hits
			// came a second or more apart.
			Assert.True(chainHits[1] - chainHits[0] < 1, "hits " + string.Join(", ", chainHits) + " now " + Time.time);
			// Half a second after the second chain hit, at most 30 frames later, the chain must
			// still show 2 at full alpha.
			StepUntil(() => Time.time >= chainHits[1] + 0.5f, 30);
			ChainUpdateNumber chain = Named<ChainUpdateNumber>("Chain");
			Assert.Equal((2, 1f), (chain.number, chain.visualAlpha));
		}

		[Fact]
		public void ACleanKillGivesOneXPSavedForTheHero()
		{
			// Only the Makhai: the hero kills one in two cuts without being hit, which earns 1 XP.
			Character hero = Play(CharacterId.Perseus, CombatantType.Makhai);
			Fight(hero, 100);
			Assert.Equal(new[] { "40 x0 = 40", "80 x1 = 120" }, scores);
			Assert.Equal(new[] { "1 = 1" }, xp);
			Assert.Equal(1, PlayerSaveData.GetXPFor("Perseus"));
			Assert.Equal(0, PlayerSaveData.GetXPFor("Andromeda"));
		}

		[Fact]
		public void ADestroyedScoringNoLongerAwardsXP()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			// With Scoring destroyed, completing the level must leave both XP and the play-through
			// count at zero.
			Object.Destroy(Object.FindObjectOfType<Scoring>().gameObject);
			EngineHost.Step();
			GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
			Assert.Equal(0, PlayerSaveData.GetXPFor("Perseus"));
			Assert.Equal(0, PlayerSaveData.GetTotalPlayThroughsFor("Perseus"));
		}

		[Fact]
		public void TheLevelCompletedPaysItsBonusCountsThePlayThroughAndTopsTheXPUpToTheNextWeapon()
		{
			// Andromeda chosen in the menu, as a player does.
			EngineHost.LoadFirst();
			// The menu scene: one frame of RightArrow moves the choice to Andromeda, then
			// PLAY_BUTTON is clicked at its centre and the wait lasts up to 100 frames for scene
			// 2.
			Application.LoadLevel(1);
			EngineHost.Step(20);
			EngineHost.Hold("RightArrow");
			EngineHost.Step();
			EngineHost.Release("RightArrow");
			EngineHost.Step(35);
			Vector2 play = Math.Center(Master2D.Rectangle("PLAY_BUTTON"));
			EngineHost.Click(play.x, play.y);
			StepUntil(() => Application.loadedLevel == 2, 100);
			EngineHost.Step(20);

			GameEvents.OnGameStateEvent(GameEventType.CompleteLevel); // as the level's last phase does
			EngineHost.Step();
			// Completion grants 50 XP at once without a level-up. After 31 frames the total has
			// risen to 100 and the level-up flag is set, while Perseus's XP stays 0.
			Assert.Equal(50, PlayerSaveData.GetXPFor("Andromeda"));
			Assert.Equal(50, Named<XPNumber>("XP").number);
			Assert.Equal(1, PlayerSaveData.GetTotalPlayThroughsFor("Andromeda"));
			Assert.False(Object.FindObjectOfType<CharacterLevelMonitor>().playerLeveledUp);

			EngineHost.Step(31);
			Assert.Equal(100, PlayerSaveData.GetXPFor("Andromeda"));
			Assert.Equal(100, Named<XPNumber>("XP").number);
			Assert.True(Object.FindObjectOfType<CharacterLevelMonitor>().playerLeveledUp);
			Assert.Equal(0, PlayerSaveData.GetXPFor("Perseus"));

			// The menu after the level shows her power arrow (XP level 2) unlocked.
			Application.LoadLevel(1);
			EngineHost.Step(20);
			// The icon at index 2 is fully opaque, meaning unlocked.
			Assert.Equal(1, Object.FindObjectOfType<MenuWeaponIcons>().elementMappers[2].icons[0].icon.alpha);
		}

		[Fact]
		public void TheHeroKilledIsShownDyingPaysThePenaltyAndRespawnsAtTheLastCheckpointWithFullHealthAndTheUrnBack()
		{
			Character hero = Play(CharacterId.Perseus);
			Fight(hero, 100);
			// Thirty frames of walking forward take the hero past checkpoint 2 before the urn
			// there is broken.
			Hold("Vertical=1", 30);
			Destructable urn = GameObject.Find("Checkpoint 2 Pickups").GetComponentInChildren<Destructable>();
			urn.Break(); // as the sword does
			Assert.False(urn.GetComponent<Renderer>().enabled);

			var states = new List<GameEventType>();
			GameEvents.gameStateEvent.Subscribe(states.Add);
			StepUntil(() => states.Contains(GameEventType.PlayerDead), 2000);
			// The death camera must sit above y 4 and look steeply down: forward.y below −0.8
			// means more than about 53° below the horizon.
			StepUntil(() => Camera.main.transform.position.y > 4 && Camera.main.transform.forward.y < -0.8f, 150);
			Vector3 camera = Camera.main.transform.position;
			Assert.True(camera.y > 4 && Camera.main.transform.forward.y < -0.8f, "the death camera looks down on him from " + camera);

			string respawn = null;
			GameEvents.gameStateEvent.Subscribe(e =>
			{
				if (e == GameEventType.RespawnPlayer)
				{
					Character spawned = Object.FindObjectOfType<PlayerSpawner>().activePlayer.GetComponent<Character>();
					// Position, health and fader alpha are captured at the RespawnPlayer event
					// itself; the expected alpha of 1 means the screen is still fully faded at
					// that moment.
					respawn = spawned.transform.position.z + " " + spawned.GetComponent<CharacterStatus>().health + " " + GameObject.Find("Fader Quad").GetComponent<Renderer>().sharedMaterial.color.a;
				}
			});
			StepUntil(() => respawn != null, 300);
			// The list was subscribed before death, so it holds exactly these three states in this
			// order.
			Assert.Equal(new[] { GameEventType.PlayerDead, GameEventType.CleanupPlayer, GameEventType.RespawnPlayer }, states);
			Assert.Equal(Example.LevelHud.Checkpoint2.z + " 100 1", respawn);
			Assert.True(urn.GetComponent<Renderer>().enabled);
			Assert.Equal(new[] { "40 x0 = 40", "80 x1 = 120" }, scores.Take(2)); // the second cut may also catch the other Makhai
			// The 1500-point penalty takes a total of at least 120 down to 0, not below zero.
			Assert.Equal("1500 x0 = 0", scores.Last());

			EngineHost.Step(10);
			Assert.Equal("Death penalty: -1500 points", Object.FindObjectOfType<HUDNotifications>().elementSets[0].text.displayText);
			Assert.Equal(0, Named<ScoreNumber>("Score").number);
		}

		[Fact]
		public void GoingBackThroughAnOlderCheckpointKeepsTheLastOne()
		{
			Character hero = Play(CharacterId.Perseus);
			Hold("Vertical=1", 30);
			// Walking back to checkpoint 1's side after reaching checkpoint 2 must not move the
			// respawn point back.
			EngineHost.Hold("Vertical=-1", "Horizontal=-0.3"); // back past the urn's left side
			EngineHost.Step(30);
			EngineHost.Release("Vertical", "Horizontal");
			Assert.True(hero.transform.position.z < Example.LevelHud.Checkpoint1.z + 1, "back at " + hero.transform.position);

			float respawn = float.NaN;
			// Events other than RespawnPlayer leave the value as it was.
			GameEvents.gameStateEvent.Subscribe(e => respawn = e == GameEventType.RespawnPlayer ? Object.FindObjectOfType<PlayerSpawner>().activePlayer.position.z : respawn);
			StepUntil(() => !float.IsNaN(respawn), 2000);
			// The respawn z must match checkpoint 2 to one decimal place.
			Assert.Equal(Example.LevelHud.Checkpoint2.z, respawn, 1);
		}

		[Fact]
		public void ANoticeWaitingItsTurnLetsNoEqualNoticeCutInOnTheOneShown()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			FacebookFeedback feedback = Object.FindObjectOfType<FacebookFeedback>();
			HUDText text = Object.FindObjectOfType<HUDNotifications>().elementSets[0].text;
			Object.FindObjectOfType<Scoring>().triggerOnRespawn.Trigger(); // priority 1
			EngineHost.Step(2);
			// The notice text is taken before the other two are triggered, so the final check
			// shows it never changed.
			string shown = text.displayText;
			feedback.busyNotification.Trigger(); // priority 0: waits
			EngineHost.Step(2);
			feedback.failNotification.Trigger(); // priority 1: cuts in only over a lower one
			EngineHost.Step(2);
			Assert.StartsWith("Death penalty", shown);
			Assert.Equal(shown, text.displayText);
		}

		[Fact]
		public void TheHudShowsTheLiveHealthScoreAndXP()
		{
			Character hero = Play(CharacterId.Perseus, CombatantType.Makhai);
			Fight(hero, 100);
			EngineHost.Step(2); // half a second after the last hit
			Assert.Equal("perseus portrait", Named<HUDCharacterIcon>("Portrait").GetComponentInChildren<HUDIcon>().texture.name);
			// The mana bar is at half.
			Assert.Equal(0.5f, Fill("Mana Bar"));
			Assert.Equal(120, Named<ScoreNumber>("Score").number);
			Assert.Equal(1, Named<XPNumber>("XP").number);
			// Points shows the last hit's 80, and the score label and points are still fully
			// visible.
			Assert.Equal((80, 1f, 1f), (Named<ScoreUpdateNumber>("Points").number, Named<ScoreUpdateNumber>("Points").visualAlpha, Named<ScoreText>("Score Label").visualAlpha));
			Assert.Equal((1, 1f), (Named<ChainUpdateNumber>("Chain").number, Named<ChainUpdateNumber>("Chain").visualAlpha));

			CharacterStatus status = hero.GetComponent<CharacterStatus>();
			// The loop waits up to 300 frames for the hero to take a hit, then one more frame lets
			// the health bar catch up; 0.9 is compared to two decimal places.
			StepUntil(() => status.health < 100, 300);
			EngineHost.Step();
			Assert.Equal(0.9f, Fill("Health Bar"), 2);
		}
	}
}
