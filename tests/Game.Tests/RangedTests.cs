/*
 * Checks Perseus's ranged weapons in a level run without its flow. Level saves his XP before
 * loading, which decides the weapons unlocked. Makhai places a still enemy by instantiating the
 * prefab and switching off its Brain child after three frames. The tests read ammo, mana and
 * health through AmmoStorage, the HUD and Combatant. Select keys pick weapon slots (2 bow, 3 power
 * arrow, 4 knives), and Fire1 shoots. Cases cover ammo and mana costs, urn and orb refills, target
 * choice with crosshair and glow, level locks, and the U key's unlock, which depends on the
 * GAME_PAGE_ADDRESS variable read at a new run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>Ranged weapons and resources, targeting and cheats; weapons stay locked above the hero's XP level.</summary>
	public class RangedTests : GameTest
	{
		/// <summary>The level with Perseus at this saved XP (0: level 1, 100: level 2, 500: level 3) and no enemies.</summary>
		static Character Level(int xp = 0)
		{
			// Saved before the load, so the level reads this XP when it starts.
			PlayerSaveData.SetXPFor("Perseus", xp);
			return LevelTests.LoadLevel(CharacterId.Perseus);
		}

		/// <summary>A Makhai standing still at a point, facing the hero: its brain is switched off once it has appeared.</summary>
		static Combatant Makhai(float x, float z)
		{
			// Rotated 180 degrees about y, so it faces toward negative z.
			var go = (GameObject)Object.Instantiate(Example.Enemies.Makhai(), new Vector3(x, 0, z), Quaternion.Euler(0, 180, 0));
			EngineHost.Step(3);
			// The brain goes off only after three frames, so the enemy has appeared first; it then
			// stands still.
			go.transform.Find("Brain").gameObject.SetActive(false);
			return go.GetComponent<Combatant>();
		}

		/// <summary>The number the HUD's weapon slot shows for its ammo.</summary>
		static int SlotAmmo(int slot)
		{
			// Single requires exactly one HUD slot with this identifier.
			return Object.FindObjectsOfType<HUDWeaponIcon>().Single(s => s.weapon_Identifier == slot).GetComponent<HUDNumber>().number;
		}

		static bool Glows(Combatant c)
		{
			// Null material entries are skipped; the glow counts only as a material named exactly
			// so.
			return c.GetComponentInChildren<Renderer>().sharedMaterials.Any(m => m != null && m.name == "target glow");
		}

		[Fact]
		public void TheBowShootsAnArrowThatHitsAndCostsOneArrowAndWithoutArrowsItDoesNotShoot()
		{
			Character hero = Level();
			AmmoStorage ammo = hero.GetComponent<AmmoStorage>();
			Combatant makhai = Makhai(0, 2);
			Press("Select2", 2);
			Assert.IsType<BowDescription>(hero.combat.currentWeapon);
			// The bow starts with 10 arrows.
			Assert.Equal(10, SlotAmmo(2));

			Press("Fire1", 20);
			Assert.Single(Object.FindObjectsOfType<Projectile>());
			Assert.Equal(9, SlotAmmo(2));
			EngineHost.Step(20);
			// One arrow leaves the Makhai at 40 health, and the arrow is gone.
			Assert.Equal(40f, makhai.health);
			Assert.Empty(Object.FindObjectsOfType<Projectile>());

			// Taking 9 from the 9 left leaves 0 arrows, so the next press fires nothing and health
			// stays at 40.
			ammo.AddAmmo(AmmoType.Arrows, -9);
			Press("Fire1", 30);
			Assert.Empty(Object.FindObjectsOfType<Projectile>());
			Assert.Equal(40f, makhai.health);
		}

		[Fact]
		public void ThePowerArrowCostsManaAndHitsEachEnemyItAcquires()
		{
			Character hero = Level(100);
			Combatant[] makhai = { Makhai(-4, 0), Makhai(0, 3), Makhai(5, -1) };
			Press("Select3", 2);
			Press("Fire1", 2);
			// One power arrow leaves 25 mana. Two shots in a later test leave 0, so each costs 25
			// from a start of 50.
			Assert.Equal(25, hero.GetComponent<AmmoStorage>().GetAmmo(AmmoType.Mana));
			EngineHost.Step(240);
			// Within 240 frames the one arrow kills all three enemies, and time runs at normal
			// speed afterwards.
			Assert.All(makhai, m => Assert.Equal(CharacterGameStatus.dead, m.gameStatus));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void WithManaLeftBelowItsCostThePowerArrowGivesWayToTheSword()
		{
			Character hero = Level(100);
			// 50 minus 20 leaves 30. One shot costs 25 and leaves 5, which is below the cost, so
			// the weapon gives way to the sword.
			hero.GetComponent<AmmoStorage>().AddAmmo(AmmoType.Mana, -20);
			Press("Select3", 2);
			Press("Fire1", 240);
			Assert.Equal(5, hero.GetComponent<AmmoStorage>().GetAmmo(AmmoType.Mana));
			Assert.IsType<SwordDescription>(hero.combat.currentWeapon);
		}

		[Fact]
		public void ASecondPowerArrowRightAfterTheFirstFadesItsCameraOutAndBackIn()
		{
			Character hero = Level(100);
			Press("Select3", 2);
			CameraControl cameras = Object.FindObjectOfType<CameraControl>();
			float weight = 0, largestStep = 0;
			for (int f = 0; f < 200; f++)
			{
				// Fire1 is held every other frame and released every frame, so a press is ready
				// whenever the first shot's clip allows a second.
				if (f % 2 == 0)
					EngineHost.Hold("Fire1"); // the second shot starts as soon as the first one's clip ends
				EngineHost.Step();
				EngineHost.Release("Fire1");
				// SingleOrDefault reads a missing layer 1 as weight 0.
				float w = cameras.layers.Where(l => l.layerNumber == 1).Select(l => l.weight).SingleOrDefault();
				// The largest change in weight between consecutive frames; staying under 0.1 means
				// the camera faded rather than jumped.
				largestStep = System.Math.Max(largestStep, System.Math.Abs(w - weight));
				weight = w;
			}
			Assert.Equal(0, hero.GetComponent<AmmoStorage>().GetAmmo(AmmoType.Mana)); // both shots fired
			Assert.Equal(1f, weight);
			Assert.True(largestStep < 0.1f, "the arrow camera's weight jumped by " + largestStep);
		}

		[Fact]
		public void TheSwordBreaksTheUrnItsAmmoPickupFillsTheKnivesAndAKnifeHits()
		{
			Character hero = Level(500);
			// A sword stroke at the start breaks the nearby urn, which leaves an ammo pickup and
			// hides the urn's renderer.
			Press("Fire1", 20);
			Assert.NotNull(GameObject.Find("Ammo Pickup(Clone)"));
			Assert.False(GameObject.Find("Urn").GetComponent<Renderer>().enabled);
			Assert.Equal(0, Object.FindObjectsOfType<AmmoNumber>().Single(n => n.ammoType == AmmoType.Knives).number);

			// Half-speed walking for 20 frames carries the hero onto the pickup.
			EngineHost.Hold("Vertical=0.5");
			EngineHost.Step(20);
			EngineHost.Release("Vertical");
			EngineHost.Step();
			Assert.Null(GameObject.Find("Ammo Pickup(Clone)"));
			// The pickup adds 5 arrows to the 10 and fills the knives from 0 to 5.
			Assert.Equal(15, SlotAmmo(2));
			Assert.Equal(5, SlotAmmo(4));
			Assert.Equal(5, Object.FindObjectsOfType<AmmoNumber>().Single(n => n.ammoType == AmmoType.Knives).number);

			Combatant makhai = Makhai(hero.transform.position.x, hero.transform.position.z + 6);
			Press("Select4", 2);
			Press("Fire1", 30);
			Assert.Equal(4, SlotAmmo(4));
			// One knife costs one of the 5 and leaves the Makhai at 55 health.
			Assert.Equal(55f, makhai.health);
		}

		[Fact]
		public void AKilledEnemyDropsOrbsThatFlyToTheHeroAndRefillHim()
		{
			Character hero = Level();
			AmmoStorage ammo = hero.GetComponent<AmmoStorage>();
			Combatant makhai = Makhai(0, -4);
			Press("Select2", 2);
			Press("Fire1", 30);
			// Two arrows kill the Makhai, which drops orbs.
			Press("Fire1", 20);
			Assert.Equal(CharacterGameStatus.dead, makhai.gameStatus);
			Assert.NotEmpty(Object.FindObjectsOfType<OrbMove>());
			EngineHost.Step(90);
			Assert.Empty(Object.FindObjectsOfType<OrbMove>());
			// Within 90 frames every orb has reached the hero, and mana ends above 50.
			Assert.True(ammo.GetAmmo(AmmoType.Mana) > 50, "mana " + ammo.GetAmmo(AmmoType.Mana));
		}

		[Fact]
		public void TheTargetIsTheNearerEnemyInViewWithCrosshairAndGlowAndChangesWhenItDies()
		{
			Character hero = Level();
			// The Makhai at (0,-2) must be chosen over the one at (1.5,6).
			Combatant near = Makhai(0, -2), far = Makhai(1.5f, 6);
			Press("Select2", 2);
			PlayerTargeting targeting = hero.GetComponent<PlayerTargeting>();
			Assert.Equal(near, targeting.currentTarget);
			Assert.Equal(near.transform, Object.FindObjectOfType<Crosshair>().target.parent);
			Assert.True(Glows(near));

			Press("Fire1", 30);
			Press("Fire1", 20);
			Assert.Equal(CharacterGameStatus.dead, near.gameStatus);
			Assert.Equal(far, targeting.currentTarget);
			// The log records the switch of target to the remaining Makhai.
			Assert.Contains("[target] " + far.name, EngineHost.log);
			Assert.False(Glows(near));
			Assert.True(Glows(far));
			Assert.Equal(far.transform, Object.FindObjectOfType<Crosshair>().target.parent);
		}

		[Fact]
		public void AWeaponAboveTheHerosLevelStaysLocked()
		{
			Character hero = Level();
			// The log count is noted so that only lines written after the selection are checked
			// for exceptions.
			int logged = EngineHost.log.Count;
			Press("Select3", 2);
			Assert.IsType<SwordDescription>(hero.combat.currentWeapon);
			Assert.False(hero.GetComponentInChildren<SpecialBowDescription>().availableForLevel);
			Assert.DoesNotContain(EngineHost.log.Skip(logged), line => line.StartsWith("Exception"));
		}

		[Theory]
		[InlineData("http://dev.example/game/game.unity3d", true)]
		[InlineData(null, false)]
		public void OnTheDevelopersPageUUnlocksEveryWeaponElsewhereNothing(string page, bool unlocks)
		{
			// Set before NewRun so the new run reads it. The finally block clears it so later
			// tests do not see it.
			Environment.SetEnvironmentVariable("GAME_PAGE_ADDRESS", page);
			try
			{
				NewRun(null);
				Character hero = Level();
				Press("U");
				Press("Select3", 2);
				// The power arrow is selectable at level 1 only when the U key's unlock took
				// effect.
				Assert.Equal(unlocks, hero.combat.currentWeapon is SpecialBowDescription);
				Assert.Equal(unlocks, Cheats.powersUnlocked);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_PAGE_ADDRESS", null);
			}
		}
	}
}
