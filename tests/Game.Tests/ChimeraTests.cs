/*
 * Chimera and Kronos behaviour is checked by loading a level, instantiating chimera or Makhai
 * prefabs, stepping the engine frame by frame and watching damage events or spawn state. FireTaken
 * and StepUntil are the shared waiting and recording helpers, and In reads whether a Makhai's
 * spawn sequence has finished. Each test loads a fresh level first, so prefabs are placed into a
 * scene that already holds the hero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Chimeras = Example.Chimeras;

namespace Game.Tests
{
	/// <summary>The chimeras breathe fire at the hero and the tents, take turns to swoop, and Kronos' fireballs bring spawns in.</summary>
	public class ChimeraTests : GameTest
	{
		/// <summary>The fire damage a character takes from now on.</summary>
		static List<DamageInfo> FireTaken(CharacterEvents events)
		{
			// The list is filled later by the subscription below, as damage events arrive; callers
			// poll its Count while stepping.
			var taken = new List<DamageInfo>();
			// Only environmental damage is kept, so melee claws or other hits do not count as
			// fire.
			events.damageEvent.Subscribe(d => { if (d.damageType == DamageType.environmental) taken.Add(d); });
			return taken;
		}

		static void StepUntil(System.Func<bool> done, int frames)
		{
			// The condition is tested before each step, so nothing is stepped if it already holds;
			// after `frames` steps the loop gives up and the caller's assert reports the failure.
			for (int i = 0; i < frames && !done(); i++)
				EngineHost.Step();
		}

		[Fact]
		public void TheGroundChimeraBreathesFireFromRangeThenFightsInMelee()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			var chimera = ((GameObject)Object.Instantiate(Chimeras.GroundChimera(), new Vector3(0, 0, 8), Quaternion.Euler(0, 180, 0))).GetComponent<Combatant>();
			List<DamageInfo> fire = FireTaken(hero.combatant.characterEvents);
			StepUntil(() => fire.Count > 0, 600);
			Assert.NotEmpty(fire);
			Assert.Equal(chimera, fire[0].damager);
			// The chimera is spawned 8 units along +z facing the hero, and must breathe its first
			// fire while roughly 12 units forward of the hero, within 3 m horizontally, so the
			// breath comes from range rather than from contact.
			Assert.InRange((chimera.position - (hero.transform.position + Vector3.forward * 12)).FlattenY().magnitude, 0, 3);

			bool clawed = false;
			// `|=` keeps the flag set once a melee hit by this chimera arrives, so later damage of
			// another kind cannot clear it.
			hero.combatant.characterEvents.damageEvent.Subscribe(d => clawed |= d.damageType == DamageType.melee && d.damager == chimera);
			StepUntil(() => clawed, 400);
			Assert.True(clawed);
		}

		[Fact]
		public void AFlyingChimeraOnItsCircuitSetsATentBurning()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			Random.InitState(1); // the circuit it picks, whatever the level drew before
			var chimera = ((GameObject)Object.Instantiate(Chimeras.FlyingChimera(), new Vector3(12, 8, 20), Quaternion.Euler(0, 90, 0))).GetComponent<Combatant>();
			FireTarget[] tents = Object.FindObjectsOfType<FireTarget>();
			// Each entry keeps the tent with its damage, so the test can check the first tent hit
			// for its burning emitter.
			var burnt = new List<(FireTarget tent, DamageInfo damage)>();
			foreach (FireTarget tent in tents)
				tent.GetComponent<CharacterEvents>().damageEvent.Subscribe(d => burnt.Add((tent, d)));
			StepUntil(() => burnt.Count > 0, 1500);
			Assert.NotEmpty(burnt);
			Assert.Equal(chimera, burnt[0].damage.damager);
			// An emitting particle emitter under the damaged tent is what shows it burning.
			Assert.True(burnt[0].tent.GetComponentInChildren<ParticleEmitter>().emit);
		}

		[Fact]
		public void OneFlyingChimeraAtATimeGetsClearanceToSwoopAndBreathesFireAtTheHero()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			GameObject prefab = Chimeras.FlyingChimera();
			Combatant[] chimeras =
			{
				((GameObject)Object.Instantiate(prefab, new Vector3(-12, 8, 20), Quaternion.Euler(0, 270, 0))).GetComponent<Combatant>(),
				((GameObject)Object.Instantiate(prefab, new Vector3(12, 8, 20), Quaternion.Euler(0, 90, 0))).GetComponent<Combatant>()
			};
			ChimeraControl control = Object.FindObjectOfType<ChimeraControl>();
			List<DamageInfo> fire = FireTaken(hero.combatant.characterEvents);
			var grants = new List<Combatant>();
			Combatant holder = null;
			// The loop ends once two clearances have been recorded or after 1500 frames.
			for (int frame = 0; frame < 1500 && grants.Count < 2; frame++)
			{
				EngineHost.Step();
				Combatant[] cleared = chimeras.Where(control.HasAttackClearance).ToArray();
				// At most one chimera may hold attack clearance on any frame.
				Assert.True(cleared.Length <= 1);
				// A grant counts only when clearance appears after a frame in which none was held.
				// A chimera keeping it is not counted again. A handover straight from one chimera
				// to the other with no gap is not counted either.
				if (cleared.Length == 1 && holder == null)
				{
					// A chimera must be out of the camera's view at the moment it is cleared to
					// swoop.
					Assert.False(cleared[0].GetComponentInChildren<Renderer>().isVisible, "cleared while in view");
					grants.Add(cleared[0]);
				}
				holder = cleared.FirstOrDefault();
			}
			Assert.True(grants.Count >= 2, "clearances given: " + grants.Count);
			// The first chimera given clearance must be among those whose fire reached the hero.
			Assert.Contains(fire, d => d.damager == grants[0]);
		}

		/// <summary>Whether a Makhai's spawn sequence has brought it in.</summary>
		static bool In(Combatant makhai)
		{
			// The cast throws if the Makhai's brain is of another type.
			return ((AI_Prioritizer_Makhai)makhai.brain).waitForSpawn.spawnSequence.ready;
		}

		[Fact]
		public void SpawnsWaitForKronosFireballAndComeInWhereItLands()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			GameObject prefab = Example.Enemies.Makhai();
			var early = ((GameObject)Object.Instantiate(prefab, new Vector3(5, 0, 4), Quaternion.identity)).GetComponent<Combatant>();
			EngineHost.Step(3);
			// With no Kronos placed, the spawn sequence finishes within three frames.
			Assert.True(In(early), "without Kronos a Makhai comes in at once");

			Chimeras.PlaceKronos();
			var makhai = ((GameObject)Object.Instantiate(prefab, new Vector3(-5, 0, 4), Quaternion.identity)).GetComponent<Combatant>();
			Renderer body = makhai.GetComponentInChildren<Renderer>();
			MakhaiFireball fireball = null;
			Vector3 landed = Vector3.zero;
			EngineHost.Step(3);
			for (int frame = 0; frame < 300 && !In(makhai); frame++)
			{
				// The Makhai stays hidden every frame until its spawn sequence lets it in.
				Assert.False(body.enabled);
				EngineHost.Step();
				// The first fireball found is kept, and its position is refreshed each frame while
				// it exists. `landed` ends as its last position before it went away.
				fireball = fireball ?? Object.FindObjectOfType<MakhaiFireball>();
				if (fireball != null)
					landed = fireball.transform.position;
			}
			Assert.True(In(makhai));
			// The object cast tests the reference itself, proving a fireball was seen. The `==`
			// check on the next line expects the destroyed fireball to compare as null.
			Assert.NotNull((object)fireball);
			Assert.True(fireball == null, "the fireball landed before the Makhai came in");
			// The Makhai must come in within half a metre of where the fireball was last seen.
			Assert.InRange((landed - makhai.position).magnitude, 0, 0.5f);

			EngineHost.Step(30);
			Assert.True(body.enabled);
			Assert.Equal(hero.combatant, makhai.brain.attackTarget);
		}

		[Fact]
		public void KronosWithIdleAndAppearOnOneLayerStillAppearsAndBringsSpawnsIn()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			// The Kronos animation's "appear" clip is put on layer 0, the one-layer case the test
			// name describes.
			Chimeras.PlaceKronos().GetComponent<Animation>()["appear"].layer = 0;
			var makhai = ((GameObject)Object.Instantiate(Example.Enemies.Makhai(), new Vector3(-5, 0, 4), Quaternion.identity)).GetComponent<Combatant>();
			StepUntil(() => In(makhai), 300);
			Assert.True(In(makhai));
		}
	}
}
