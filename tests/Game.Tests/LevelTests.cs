using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The chosen hero spawns in the level, moves by input along the ActionAxis, jumps and lands; the camera follows; the area holds him.</summary>
	public class LevelTests : GameTest
	{
		/// <summary>
		/// The level loaded after the menu with this hero chosen, run until the hero stands; with enemies, on until the
		/// first wave is in, else without the level's flow (no intro, waves or barrier).
		/// </summary>
		internal static Character LoadLevel(CharacterId hero, bool keepEnemies = false)
		{
			EngineHost.LoadFirst();
			Application.LoadLevel(1);
			EngineHost.Step(20);
			CharacterSelection.selectedCharacter = Example.Scenes.Heroes.Single(h => h.id == hero);
			Application.LoadLevel(2);
			EngineHost.Step();
			if (!keepEnemies)
				Object.DestroyImmediate(GameObject.Find("Level Flow"));
			EngineHost.Step(10);
			for (int i = 0; keepEnemies && i < 300 && Object.FindObjectsOfType<AI_BehaviourPrioritizer>().Length == 0; i++)
				EngineHost.Step();
			return Object.FindObjectOfType<PlayerSpawner>().activePlayer.GetComponent<Character>();
		}

		/// <summary>Starts the final cutscene and its pan, as the level's last phase does.</summary>
		internal static void PlayFinalCutscene()
		{
			Object.FindObjectOfType<TriggeredFinalCutscene>().Trigger();
			GameObject.Find("Final Pan").GetComponent<TriggeredCameraPanSequence>().Trigger();
		}

		static float HoldForward(float value, int frames)
		{
			Character hero = Object.FindObjectOfType<PlayerSpawner>().activePlayer.GetComponent<Character>();
			float start = hero.transform.position.z;
			string axis = "Vertical=" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			EngineHost.Hold(axis);
			EngineHost.Step(frames);
			EngineHost.Release(axis);
			return hero.transform.position.z - start;
		}

		[Fact]
		public void InputMovesTheHeroTheCameraFollowsAndTheAreaHoldsHim()
		{
			Character hero = LoadLevel(CharacterId.Perseus);
			Assert.StartsWith("Perseus", hero.name);
			Assert.Equal(Example.Level.SpawnPoint.z, hero.transform.position.z, 2);
			float cameraZ = Camera.main.transform.position.z;

			float walked = HoldForward(0.5f, 30);
			Assert.True(walked > 1f, "walked " + walked);
			Assert.True(hero.animations.IsPlaying("Running"));
			Assert.True(Camera.main.transform.position.z > cameraZ + 1f);
			Assert.True(HoldForward(1f, 30) > walked * 1.5f, "running is faster");

			HoldForward(1f, 200);
			Assert.InRange(hero.transform.position.FlattenY().magnitude, 13f, 14.01f);
		}

		[Fact]
		public void AnAreaPlacedAfterTheLastWasRemovedHoldsTheHero()
		{
			LoadLevel(CharacterId.Perseus);
			GameObject manager = GameObject.FindWithTag("PlayableArea");
			Object.Destroy(manager.GetComponent<PlayableArea>());
			EngineHost.Step(2);
			manager.AddComponent<PlayableArea>().safeRadius = 12;
			HoldForward(1f, 200);
			Assert.InRange(Object.FindObjectOfType<PlayerSpawner>().activePlayer.transform.position.FlattenY().magnitude, 13f, 14.01f);
		}

		[Fact]
		public void EachHeroSpawnsFromHisOwnPrefabWithHisSpeed()
		{
			LoadLevel(CharacterId.Perseus);
			float perseus = HoldForward(1f, 30);
			NewRun(null);
			Character andromeda = LoadLevel(CharacterId.Andromeda);
			Assert.StartsWith("Andromeda", andromeda.name);
			Assert.True(HoldForward(1f, 30) > perseus + 0.5f);
		}

		[Fact]
		public void TheJumpLiftsTheHeroAndHeLandsGrounded()
		{
			Character hero = LoadLevel(CharacterId.Perseus);
			Assert.True(hero.ground.isGrounded);
			Press("Jump", 20);
			Assert.True(hero.transform.position.y > 1f);
			Assert.False(hero.ground.isGrounded);
			Assert.True(hero.movement.isJumping);

			EngineHost.Step(60);
			Assert.True(hero.ground.isGrounded);
			Assert.False(hero.movement.isJumping);
			Assert.True(hero.transform.position.y < 0.2f);
		}
	}
}
