/*
 * Hit feedback, the lightning rod, ragdolls, audio muting, image effects and the editor's
 * animation debugger are checked by loading scenes, acting through input or direct damage,
 * stepping frames and inspecting the resulting objects. The Makhai helper places a stationary
 * target, and StepUntil waits for a condition with a frame limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Hit feedback and hazards, audio, image effects and the animation debugger.</summary>
	public class EffectsTests : GameTest
	{
		/// <summary>A Makhai standing still at a point, facing the hero: its brain is switched off once it has appeared.</summary>
		static Combatant Makhai(float x, float z)
		{
			// A yaw of 180 degrees turns the Makhai toward -z.
			var go = (GameObject)Object.Instantiate(Example.Enemies.Makhai(), new Vector3(x, 0, z), Quaternion.Euler(0, 180, 0));
			// Three frames let it appear before its Brain child is switched off; switching it off
			// freezes it in place for the tests.
			EngineHost.Step(3);
			go.transform.Find("Brain").gameObject.SetActive(false);
			return go.GetComponent<Combatant>();
		}

		static void StepUntil(System.Func<bool> done, int frames)
		{
			// The condition is checked before each frame, and the loop stops after `frames` steps
			// whether or not it came true.
			for (int f = 0; f < frames && !done(); f++)
				EngineHost.Step();
		}

		[Fact]
		public void ASwordHitFlashesTheEnemyAndSpawnsBloodAtTheHitPoint()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			Combatant makhai = Makhai(0, -4.5f);
			Renderer model = makhai.transform.Find("Model").GetComponent<Renderer>();
			Press("Fire1");
			// Health dropping below 80 marks the first sword hit; the wait is capped at 30 frames.
			StepUntil(() => makhai.health < 80, 30);
			EngineHost.Step(3);
			// A few frames after the hit, a material named "hit glow" must be among the model's
			// shared materials.
			Assert.Contains(model.sharedMaterials, m => m.name.StartsWith("hit glow"));

			EngineHost.Step(10);
			Vector3 chest = makhai.position + Vector3.up * 1.2f;
			// The sword's blood where it struck the body, and the body's own at its chest; a splat on the ground below each.
			Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Blood Burst(Clone)" && (t.position - chest).magnitude < 0.6f));
			// Splats are compared by horizontal distance only, and must lie on the ground (y below
			// 0.1) beneath the chest.
			Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Blood Splat(Clone)" && (t.position - chest).FlattenY().magnitude < 0.6f && t.position.y < 0.1f));
			EngineHost.Step(5);
			// The null test skips empty material slots; 18 frames after the hit, the glow material
			// must be gone.
			Assert.DoesNotContain(model.sharedMaterials, m => m != null && m.name.StartsWith("hit glow"));
		}

		[Fact]
		public void TheLightningRodStrikesTheConductorsInRangeEachAfterItsTravelTimeAndGoes()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			Combatant near = Makhai(0, -2), far = Makhai(1, 8), beyond = Makhai(0, 16); // 4, 14 and 22 m from the hero
			var hit = new Dictionary<Combatant, float>();
			foreach (Combatant c in new[] { near, far, beyond })
				c.characterEvents.damageEvent.Subscribe(d => hit[c] = Time.time);
			Press("Fire2");
			StepUntil(() => Object.FindObjectOfType<ElectricArc>() != null, 90);
			// `strike` is the time of the first frame the electric arc exists, which is the origin
			// for each travel time below.
			float strike = Time.time;
			StepUntil(() => Object.FindObjectOfType<LightningRod>() == null, 60);

			// The near and far Makhai drop to 50, and the one 22 m away keeps 80, so it is out of
			// range.
			Assert.Equal(new[] { 50f, 50f, 80f }, new[] { near.health, far.health, beyond.health });
			foreach (Combatant c in new[] { near, far })
			{
				// Travel time is distance divided by 20. For example, the near Makhai at 4 m is
				// struck 0.2 s after `strike`, and the far one at 14 m 0.7 s after, each within
				// 0.05 s.
				float travel = (c.position - hero.transform.position).magnitude / 20f;
				Assert.InRange(hit[c] - strike, travel - 0.05f, travel + 0.05f);
			}
			// The rod must be gone about one second after the arc appeared, with no arc left
			// behind.
			Assert.InRange(Time.time - strike, 0.95f, 1.05f);
			Assert.Null(Object.FindObjectOfType<ElectricArc>());
		}

		[Fact]
		public void AFlyingChimeraShotDownFallsAsItsRagdoll()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			var chimera = ((GameObject)Object.Instantiate(Example.Chimeras.FlyingChimera(), new Vector3(0, 8, 10), Quaternion.identity)).GetComponent<Combatant>();
			EngineHost.Step(10);
			// A 200-point ballistic hit from the hero, with its impact at the chimera heading
			// along +z, brings the chimera down.
			var arrow = new DamageInfo(DamageType.ballistic, 200, hero.combatant) { impactInfo = new CombatImpactInfo(chimera.position, Vector3.forward) };
			chimera.GetComponentInChildren<CombatDamageCollider>().GetHit(arrow);
			EngineHost.Step(3);

			Assert.True(chimera == null);
			InertRagdoll ragdoll = Object.FindObjectOfType<InertRagdoll>();
			// The ragdoll starts near the chimera's flying height of 8 rather than at the ground.
			Assert.True(ragdoll.baseTransform.position.y > 7);
			Assert.NotNull(ragdoll.GetComponentInChildren<LightningConductor>());
			Assert.Contains(ragdoll.GetComponentInChildren<Renderer>().sharedMaterials, m => m.name.StartsWith("hit glow")); // the hero's kill
			StepUntil(() => ragdoll.baseTransform.position.y < 0.01f, 90);
			Assert.True(ragdoll.baseTransform.position.y < 0.01f);
			// Once landed, the ragdoll's Model child sits exactly at its base position.
			Assert.Equal(ragdoll.baseTransform.position, ragdoll.baseTransform.Find("Model").position);
			// Spawned at z = 10, the ragdoll has moved beyond 10.5 along the arrow's direction.
			Assert.True(ragdoll.baseTransform.position.z > 10.5f, "pushed on by the arrow");
		}

		[Fact]
		public void SoundTurnedOffInTheMenuMutesTheLevelsMusic()
		{
			EngineHost.LoadFirst();
			Application.LoadLevel(1);
			EngineHost.Step(20);
			// The click lands at the centre of the menu's sound button rectangle.
			Vector2 sound = Math.Center(Master2D.Rectangle("SOUND_BUTTON"));
			EngineHost.Click(sound.x, sound.y);
			Assert.Equal(AudioMode.OFF, GameSettings.audioMode);
			Application.LoadLevel(2);
			EngineHost.Step(30);

			AudioSource music = Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "level theme");
			Assert.True(music.volume > 0);
			// The level's theme still plays at a positive volume, and silence comes from the
			// listener volume of 0 instead.
			Assert.Equal(0, AudioListener.volume);
		}

		[Fact]
		public void ImageEffectsAreOffOnTheWebPlayerUnlessInFullScreen()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			// After a plain level load both image effects stay disabled on the main camera.
			Assert.False(Camera.main.GetComponent<MappedVignetting>().enabled);
			Assert.False(Camera.main.GetComponent<PostRefract>().enabled);

			NewRun(null);
			// Full screen is toggled before the level loads, so the camera's effects come up
			// enabled.
			GameSettings.ToggleFullScreen(); // in the menu, as F does
			LevelTests.LoadLevel(CharacterId.Perseus);
			Assert.True(Camera.main.GetComponent<MappedVignetting>().enabled);
			Assert.True(Camera.main.GetComponent<PostRefract>().enabled);
		}

		[Fact]
		public void InTheEditorTheAnimationDebuggerListsTheHerosStates()
		{
			// Running as the editor platform is what brings the animation debugger onto the
			// screen.
			EngineHost.Configure(RuntimePlatform.WindowsEditor, "", Example.Host.WebFolder());
			LevelTests.LoadLevel(CharacterId.Perseus);
			// Holding Vertical for five frames puts the hero in its running state before the
			// screen is captured.
			EngineHost.Hold("Vertical=1");
			EngineHost.Step(5);
			List<string> screen = EngineHost.DescribeScreen();
			EngineHost.Release("Vertical=1");
			// The two states are told apart by colour: "Running" is listed with no colour
			// attribute, while "Special-Cast" carries one starting with RGBA 0, 0, 0.
			Assert.Contains(screen, l => l.Contains("\"Running\"") && !l.Contains("color"));
			Assert.Contains(screen, l => l.Contains("\"Special-Cast\"") && l.Contains("color=RGBA(0.000, 0.000, 0.000"));
		}
	}
}
