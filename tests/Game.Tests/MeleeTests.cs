using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Melee enemies take turns at the slots round the hero and hurt him; his sword kills them; his block.</summary>
	public class MeleeTests : GameTest
	{
		static Combatant[] Enemies(CombatantType type)
		{
			return Object.FindObjectsOfType<Combatant>().Where(c => c.combatantType == type).ToArray();
		}

		/// <summary>The level with its enemies, keeping only this many Makhai.</summary>
		static Character LoadWithMakhai(int count)
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus, true);
			foreach (Combatant c in Enemies(CombatantType.Cyclops).Concat(Enemies(CombatantType.Makhai).Skip(count)))
				Object.Destroy(c.gameObject);
			EngineHost.Step();
			return hero;
		}

		[Fact]
		public void EnemiesWalkToSlotsRoundTheHeroAndHurtHim()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus, true);
			Assert.Equal(2, Enemies(CombatantType.Makhai).Length);
			EngineHost.Step(200);
			Assert.True(hero.combatant.health < 100);
			Assert.Contains(Enemies(CombatantType.Makhai), m => (m.position - hero.transform.position).FlattenY().magnitude < 2.6f);
			Assert.All(Enemies(CombatantType.Makhai), m => Assert.Equal(hero.combatant, m.currentAttackTarget));
		}

		[Fact]
		public void OnlyOneEnemyAtATimeMayStrike()
		{
			Character hero = LoadWithMakhai(2);
			AttackerMeleePositioning slots = hero.GetComponentInChildren<AttackerMeleePositioning>();
			NavigationEntity[] makhai = Enemies(CombatantType.Makhai).Select(m => m.navigationEntity).ToArray();
			var hadTurn = new bool[2];
			for (int frame = 0; frame < 300; frame++)
			{
				EngineHost.Step();
				bool[] allowed = makhai.Select(slots.AttackAllowedFor).ToArray();
				Assert.False(allowed[0] && allowed[1]);
				hadTurn[0] |= allowed[0];
				hadTurn[1] |= allowed[1];
			}
			Assert.True(hadTurn[0] && hadTurn[1]);
		}

		/// <summary>Closing the slots round the hero and opening them again leaves each Makhai holding its slot.</summary>
		[Fact]
		public void ClosingAndReopeningTheSlotsKeepsTheirOccupants()
		{
			Character hero = LoadWithMakhai(2);
			AttackerMeleePositioning slots = hero.GetComponentInChildren<AttackerMeleePositioning>();
			AI_I_MeleeTargeting[] makhai = Enemies(CombatantType.Makhai).Select(m => m.GetComponentInChildren<AI_I_MeleeTargeting>()).ToArray();
			for (int frame = 0; frame < 300 && makhai.Any(m => m.meleePosition == null); frame++)
				EngineHost.Step();
			slots.SetAllUnavailable();
			EngineHost.Step();
			slots.SetAllAvailable();
			Assert.All(makhai, m => Assert.Equal(m.navigationEntity, m.meleePosition.occupant));
			Assert.Equal(3, slots.allPositions.Count(p => p.isFree));
		}

		[Fact]
		public void ASecondPressInTheComboWindowChainsAndTwoCutsKillAMakhai()
		{
			Character hero = LoadWithMakhai(1);
			Combatant makhai = Enemies(CombatantType.Makhai).Single();
			for (int i = 0; i < 300 && hero.combatant.health == 100; i++)
				EngineHost.Step();
			// The Makhai strikes from anywhere inside its range (in at 2 m, out past 3 m): with the hero stepped back to
			// 2.8 m after its first blow, its next blows still land, and so do his.
			Vector3 away = (hero.transform.position - makhai.position).FlattenY();
			hero.transform.position = makhai.position.FlattenY() + away.normalized * 2.8f;
			float health = hero.combatant.health;
			EngineHost.Step(90);
			Assert.True(hero.combatant.health < health);
			Assert.InRange((makhai.position - hero.transform.position).FlattenY().magnitude, 2.5f, 3f);
			hero.transform.forward = -away;

			Press("Fire1", 12);
			Assert.True(makhai.health < makhai.maxHealth);
			Press("Fire1", 1);
			Assert.Equal(1, hero.combat.linkedAttacks);
			EngineHost.Step(20);
			Assert.Equal(CharacterGameStatus.dead, makhai.gameStatus);
			Assert.DoesNotContain(makhai, Object.FindObjectOfType<CombatantRegistration>().GetOpposingForce(CombatFaction.goodGuys));

			EngineHost.Step(300);
			Assert.True(makhai == null);
		}

		static System.Collections.IEnumerator WaitUntilIn(AI_A_SpawnSequence sequence, System.Action resumed)
		{
			yield return sequence.WaitUntilReady();
			resumed();
		}

		/// <summary>
		/// A Makhai waiting for Kronos' fireball whose wait is broken off and taken up again (the level completing, then
		/// another game event) runs its spawn sequence once; a caller yielding on it resumes only once it is in.
		/// </summary>
		[Fact]
		public void ASpawnSequenceStartedAgainRunsOnceAndItsWaitLastsUntilReady()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			Example.Chimeras.PlaceKronos();
			var makhai = ((GameObject)Object.Instantiate(Example.Enemies.Makhai(), new Vector3(-5, 0, 4), Quaternion.identity)).GetComponent<Combatant>();
			EngineHost.Step(3);
			AI_A_SpawnSequence sequence = ((AI_Prioritizer_Makhai)makhai.brain).waitForSpawn.spawnSequence;
			bool resumed = false;
			makhai.StartCoroutine(WaitUntilIn(sequence, () => resumed = true));
			GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
			EngineHost.Step();
			GameEvents.OnGameStateEvent(GameEventType.StartCutScene);
			for (int frame = 0; frame < 300 && !sequence.ready; frame++)
			{
				Assert.False(resumed);
				EngineHost.Step();
			}
			EngineHost.Step();
			Assert.True(sequence.ready && resumed);
			Assert.DoesNotContain(EngineHost.log, l => l.Contains("registered with kronos"));
		}

		[Fact]
		public void BlockStopsAHitFromTheFrontButNotFromBehind()
		{
			Character hero = LoadWithMakhai(1);
			Combatant makhai = Enemies(CombatantType.Makhai).Single();
			Weapon claws = makhai.GetComponentInChildren<Weapon>();
			CombatDamageCollider body = hero.GetComponentInChildren<CombatDamageCollider>();
			EngineHost.Hold("Block");
			EngineHost.Step(10);
			Assert.True(hero.combat.isBlocking);

			makhai.transform.position = hero.transform.position + hero.transform.forward * 2;
			Assert.Equal(DamageResult.Blocked, body.GetHit(claws.damageInfo).damageResult);
			Assert.Equal(100, hero.combatant.health);

			EngineHost.Step(10);
			makhai.transform.position = hero.transform.position - hero.transform.forward * 2;
			body.GetHit(claws.damageInfo);
			Assert.Equal(100 - claws.damage, hero.combatant.health);
			EngineHost.Release("Block");
		}
	}
}
