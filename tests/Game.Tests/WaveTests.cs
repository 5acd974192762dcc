using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The level's phases, waves and wave events to CompleteLevel; the older WaveManager's conditions.</summary>
	public class WaveTests : GameTest
	{
		static T Named<T>(string name) where T : Component
		{
			return Object.FindObjectsOfType<T>().Single(c => c.name == name);
		}

		/// <summary>A blow through the victim's hit zone, as a weapon deals it.</summary>
		static void Hit(Combatant victim, float damage, Combatant damager)
		{
			victim.GetComponentInChildren<CombatDamageCollider>().GetHit(new DamageInfo(DamageType.melee, damage, damager));
			EngineHost.Step();
		}

		static void KillOne(AttackWave wave, Combatant damager)
		{
			Combatant victim = wave.combatants.First(c => c.gameStatus != CharacterGameStatus.dead);
			Hit(victim, victim.health, damager);
		}

		static List<string> PhaseStarts()
		{
			return EngineHost.log.Where(l => l.StartsWith("LEVEL PHASE")).ToList();
		}

		[Fact]
		public void PhasesRunInOrderToCompleteLevel()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus, true);
			var events = new List<GameEventType>();
			GameEvents.gameStateEvent.Subscribe(events.Add);
			AttackWave wave1 = Named<AttackWave>("Makhai 1"), wave2 = Named<AttackWave>("Makhai 2");
			Assert.Equal(new[] { "LEVEL PHASE 'Intro STARTED!", "LEVEL PHASE 'Attack 1 STARTED!" }, PhaseStarts());
			Assert.Equal(2, wave1.combatants.Count);
			EngineHost.Step(10); // past the blows' grace time after spawning

			// All down: two more come; the third kill completes phase 1, the survivor goes over to the next wave.
			KillOne(wave1, hero.combatant);
			KillOne(wave1, hero.combatant);
			EngineHost.Step(10);
			Assert.Equal(2, wave1.combatants.Count(c => c.gameStatus != CharacterGameStatus.dead));
			KillOne(wave1, hero.combatant);
			Assert.True(Named<AttackPhase>("Attack 1").completed);
			Assert.Equal(AttackWave.AttackWaveState.Completed, wave1.attackWaveState);
			Assert.Single(wave2.combatants);
			Assert.Contains(Example.Host.page.tracked, t => t.Contains("'Wave finished', 'Wave 1'"));

			// The barrier breaks and the polygon behind it opens; the hero walks through into the zone.
			EngineHost.Step(20);
			Assert.True(GameObject.Find("Wall") == null);
			Assert.Equal(0, NavigationMesh.FindPolygonForPoint(new Vector3(2.5f, 0, 7.5f)).blockLayers);
			EngineHost.Hold("Vertical=1");
			for (int i = 0; i < 150 && PhaseStarts().Count < 3; i++)
				EngineHost.Step();
			EngineHost.Release("Vertical");
			Assert.Equal("LEVEL PHASE 'Attack 2 STARTED!", PhaseStarts().Last());
			Assert.Equal(3, wave2.combatants.Count);
			Assert.Single(Named<AttackWave>("Cyclops").combatants);
			EngineHost.Step(10);

			// Damage mode: two Makhai's health (160) dealt to the wave completes phase 2, then the level; a blow counts
			// only the health it took.
			Combatant[] makhai = wave2.combatants.ToArray();
			Hit(makhai[0], 100, hero.combatant);
			Hit(makhai[1], 60, hero.combatant);
			Assert.False(Named<AttackPhase>("Attack 2").completed);
			Hit(makhai[2], 20, hero.combatant);
			Assert.True(Named<AttackPhase>("Attack 2").completed);
			Assert.Equal("LEVEL PHASE 'Level Complete STARTED!", PhaseStarts().Last());
			EngineHost.Step(60);
			Assert.Equal(1, events.Count(e => e == GameEventType.CompleteLevel));
			Assert.Contains(Example.Host.page.tracked, t => t.Contains("'Wave finished', 'Wave 2'"));
		}

		[Fact]
		public void TheLevelCompletePhaseTriggersItsEventsOnComplete()
		{
			LevelTests.LoadLevel(CharacterId.Perseus, true);
			WaitForFinalCutscenePhase complete = Named<WaitForFinalCutscenePhase>("Level Complete");
			var report = complete.gameObject.AddComponent<AnalyticsWaveEndedEvent>();
			report.waveLabel = "Level";
			complete.eventsOnComplete = new TriggeredEvent[] { report };
			var done = complete.gameObject.AddComponent<TriggerCompleteLevelPhase>();
			done.phaseToComplete = complete;
			done.Trigger();
			Assert.Contains(Example.Host.page.tracked, t => t.Contains("'Wave finished', 'Level'"));
		}

		[Fact]
		public void OnlyThePlayersKillsCountTowardsAKillQuota()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus, true);
			EngineHost.Step(10);
			AWE_CompletePhaseWhenKilled quota = Object.FindObjectsOfType<AWE_CompletePhaseWhenKilled>().Single(q => q.killRequirementMode == KillRequirementMode.CountActualKills);
			Combatant[] makhai = Named<AttackWave>("Makhai 1").combatants.ToArray();
			Hit(makhai[0], 40, hero.combatant);
			Hit(makhai[1], 80, makhai[0]);
			Assert.Equal(CharacterGameStatus.dead, makhai[1].gameStatus);
			Assert.Equal(3, quota.killsRemaining);
			EngineHost.Step(10);
			Hit(makhai[0], 40, hero.combatant);
			Assert.Equal(2, quota.killsRemaining);
		}

		/// <summary>Phase 1's extras come off screen from the flanks, one at each flank point, batch after batch.</summary>
		[Fact]
		public void EachBatchOfExtrasUsesBothFlankPoints()
		{
			LevelTests.LoadLevel(CharacterId.Perseus, true);
			AttackWave wave1 = Named<AttackWave>("Makhai 1");
			System.Func<Combatant[]> alive = () => wave1.combatants.Where(c => c.gameStatus != CharacterGameStatus.dead).ToArray();
			EngineHost.Step(10);
			for (int batch = 0; batch < 8; batch++)
			{
				// Killed by each other, so the kills do not count towards the phase's quota.
				Combatant[] pair = alive();
				Hit(pair[0], pair[0].health, pair[1]);
				Hit(pair[1], pair[1].health, pair[0]);
				EngineHost.Step(10);
				Combatant[] extras = alive();
				Assert.Equal(2, extras.Length);
				Assert.True(extras[0].position.x * extras[1].position.x < 0, "one from each side");
			}
		}

		[Fact]
		public void KeyZeroShowsTheQuotaOverlay()
		{
			LevelTests.LoadLevel(CharacterId.Perseus, true);
			Assert.DoesNotContain(EngineHost.DescribeScreen(), l => l.Contains("Phase 1 Events"));
			EngineHost.Hold("Alpha0");
			EngineHost.Step();
			EngineHost.Release("Alpha0");
			EngineHost.Step();
			Assert.Contains(EngineHost.DescribeScreen(), l => l.Contains("[0] Phase 1 Events"));

			// A quota that leaves the overlay and comes back (its phase run again) shows once more.
			WaveEventDebugger overlay = Object.FindObjectOfType<WaveEventDebugger>();
			AWE_CompletePhaseWhenKilled quota = Object.FindObjectsOfType<AWE_CompletePhaseWhenKilled>().First();
			overlay.Unregister(quota);
			overlay.Register(quota);
			EngineHost.Step();
			Assert.Contains(EngineHost.DescribeScreen(), l => l.Contains("Phase 1 Events"));
		}

		/// <summary>The level with the older WaveManager (GAME_WAVES=older), run until its Timer Wave is in.</summary>
		static Character LoadOlder()
		{
			System.Environment.SetEnvironmentVariable("GAME_WAVES", "older");
			try
			{
				return LevelTests.LoadLevel(CharacterId.Perseus, true);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAME_WAVES", null);
			}
		}

		static Combatant[] LiveMakhai()
		{
			return Object.FindObjectsOfType<Combatant>().Where(c => c.combatantType == CombatantType.Makhai && c.gameStatus != CharacterGameStatus.dead).ToArray();
		}

		/// <summary>The older WaveManager (GAME_WAVES=older): a timer, a trigger and a waves-completed start; percent-killed completions.</summary>
		[Fact]
		public void EachConditionKindStartsItsWaveAndKillsCompleteThem()
		{
			Character hero = LoadOlder();
			List<Wave> waves = Object.FindObjectOfType<WaveManager>().waves;
			System.Func<Combatant[]> makhai = LiveMakhai;
			Assert.InRange(Time.timeSinceLevelLoad, 3f, 3.2f);
			Assert.Equal(new[] { Wave.State.Running, Wave.State.WaitingToStart, Wave.State.WaitingToStart }, waves.Select(w => w.state));
			Assert.Equal(2, makhai().Length);

			EngineHost.Step(10);
			Hit(makhai()[0], 80, hero.combatant);
			Assert.Equal(Wave.State.WaitingToRestart, waves[0].state);
			Assert.Equal(Wave.State.WaitingToStart, waves[2].state);

			EngineHost.Hold("Horizontal=1");
			for (int i = 0; i < 100 && waves[1].state != Wave.State.Running; i++)
				EngineHost.Step();
			EngineHost.Release("Horizontal");
			Assert.Equal(Wave.State.Running, waves[1].state);
			Assert.True(hero.transform.position.x > 5f);
			EngineHost.Step(10);
			Combatant[] second = makhai().Skip(1).ToArray();
			Assert.Equal(2, second.Length);
			Hit(second[0], 80, hero.combatant);
			Assert.Equal(Wave.State.Running, waves[1].state);
			Hit(second[1], 80, hero.combatant);
			EngineHost.Step();
			Assert.Equal(Wave.State.WaitingToRestart, waves[1].state);
			Assert.Equal(Wave.State.Running, waves[2].state);
			Assert.Equal(2, makhai().Length);
			EngineHost.Step(10);
			Hit(makhai()[1], 80, hero.combatant);
			Assert.Equal(Wave.State.WaitingToRestart, waves[2].state);
			Assert.Contains("[flow] wave 3 of 3 completed", EngineHost.log);
		}

		/// <summary>An empty slot in a waves-completed start is passed over: the Last Wave, set to wait for the Timer Wave and an empty slot, starts once the Timer Wave completes.</summary>
		[Fact]
		public void AnEmptySlotInAWavesCompletedStartIsPassedOver()
		{
			Character hero = LoadOlder();
			List<Wave> waves = Object.FindObjectOfType<WaveManager>().waves;
			waves[2].startConditions[0].wavesCompleted.waves[1] = null;
			EngineHost.Step(10);
			Hit(LiveMakhai()[0], 80, hero.combatant);
			EngineHost.Step(2);
			Assert.Equal(Wave.State.Running, waves[2].state);
		}

		static System.Collections.IEnumerator ResumeNextFrame(WaveManager manager)
		{
			yield return null;
			manager.suspend = false;
		}

		/// <summary>
		/// A wave that restarts while the manager is suspended, and met its restart condition again on the frame the
		/// manager resumed, runs once: one started message, one batch.
		/// </summary>
		[Fact]
		public void AWaveStartingWhileSuspendedRunsOnce()
		{
			Character hero = LoadOlder();
			WaveManager manager = Object.FindObjectOfType<WaveManager>();
			Wave timed = manager.waves[0];
			timed.restartConditions.Add(new WaveCondition(WaveConditionType.Always, timed));
			EngineHost.Step(10);
			Hit(LiveMakhai()[0], 80, hero.combatant);
			EngineHost.Step();
			Assert.Equal(Wave.State.WaitingToRestart, timed.state);
			manager.suspend = true;
			manager.StartCoroutine(ResumeNextFrame(manager));
			EngineHost.Step(3);
			Assert.Equal(Wave.State.Running, timed.state);
			Assert.Equal(2, EngineHost.log.Count(l => l == "[flow] wave 1 of 3 started"));
			Assert.Equal(3, LiveMakhai().Length);
		}
	}
}
