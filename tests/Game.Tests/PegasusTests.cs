/*
 * Drives Perseus into the Pega cutscene's zone and follows the mount, flight, shot and landing. It
 * tracks the Pegasus transform, the TogglePegasusMode mode and the Character objects present.
 * While flying, the hero stays parked at the crypt's height and a separate rider Character takes
 * the input; the ground zone reverses this. Further tests check the cutscene pan's hold on the
 * camera through CutsceneManager and CameraControl layers, a cross-fade onto an emptied layer, and
 * the final cutscene's CompleteLevel and then ShowResults events with time stopped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Pegasus = Example.Pegasus;

namespace Game.Tests
{
	/// <summary>
	/// The Pega cutscene mounts the hero on the Pegasus, he steers, climbs and shoots a tent from the air, and the
	/// ground zone brings him back on foot. The cutscene's pan takes the camera and gives it back; the final
	/// cutscene flies off and asks for the results.
	/// </summary>
	public class PegasusTests : GameTest
	{
		/// <summary>The level with Perseus, run left into the Pega cutscene's zone.</summary>
		static Character EnterPegaZone()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			// Full negative vertical input for 15 frames moves the hero into the zone; 15 free
			// frames follow for the trigger to act.
			Hold("Vertical=-1", 15);
			EngineHost.Step(15);
			return hero;
		}

		static float Flat(Vector3 a, Vector3 b)
		{
			// Distance on the ground plane only, with height ignored.
			return (a - b).FlattenY().magnitude;
		}

		[Fact]
		public void TheCutsceneMountsTheHeroHeFliesAndShootsAndTheGroundZoneSetsHimDown()
		{
			Character hero = EnterPegaZone();
			TogglePegasusMode toggle = Object.FindObjectOfType<TogglePegasusMode>();
			Transform pegasus = GameObject.FindWithTag("Pegasus").transform;
			EngineHost.Step(5);
			Assert.Equal(new[] { hero }, Object.FindObjectsOfType<Character>()); // the rider is hidden on the ground
			// During the cutscene the hero takes no input.
			Assert.False(hero.GetComponent<CharacterInput>().inputEnabled);
			Assert.Equal(TogglePegasusMode.GamePlayMode.groundMode, toggle.GetMode());

			// Waits up to 150 frames for the switch; the assert below fails if pega mode never
			// comes.
			for (int i = 0; i < 150 && toggle.GetMode() == TogglePegasusMode.GamePlayMode.groundMode; i++)
				EngineHost.Step();
			Assert.Equal(TogglePegasusMode.GamePlayMode.pegaMode, toggle.GetMode());
			Character rider = Object.FindObjectsOfType<Character>().Single(c => c != hero);
			// The hero is held at the crypt's height, compared to 0 decimals, while the rider
			// flies.
			Assert.Equal(Pegasus.Crypt.y, hero.transform.position.y, 0);
			Assert.True(Flat(pegasus.position, Pegasus.FlightStart) < 0.5f, "the flight starts where the horse ran to, at " + pegasus.position);
			Assert.True(rider.GetComponent<CharacterInput>().inputEnabled);
			EngineHost.Step();
			// Exact equality: on its first frame the rider sits at the saddle limb's position.
			Assert.Equal(pegasus.GetComponent<LimbLookup>().GetLimb("saddle").position, rider.transform.position); // mounted at its first frame
			float height = pegasus.position.y;
			EngineHost.Step(30);
			// Thirty frames later the horse must be more than 2 units higher.
			Assert.True(pegasus.position.y > height + 2, "climbs from " + height + " to " + pegasus.position.y);

			Hold("Fire1", 1);
			EngineHost.Step(40);
			// The null-conditional operator skips fire targets without a CharacterStatus; at least
			// one target must have been hurt below 100.
			Assert.Contains(Object.FindObjectsOfType<FireTarget>(), t => t.GetComponent<CharacterStatus>()?.health < 100);

			Vector3 before = pegasus.forward;
			Hold("Horizontal=1", 45);
			// For unit vectors, the y of the cross product is the sine of the turn, and it is
			// positive for a right turn in Unity's axes. Forward (0,0,1) turned to right (1,0,0)
			// gives y = 1, so more than 0.95 means a turn of about 72 to 108 degrees.
			Assert.True(Vector3.Cross(before, pegasus.forward).y > 0.95f, "turned right from " + before + " to " + pegasus.forward);
			for (int i = 0; i < 150 && toggle.GetMode() == TogglePegasusMode.GamePlayMode.pegaMode; i++)
				EngineHost.Step();
			Assert.True(TogglePegasusMode.GamePlayMode.groundMode == toggle.GetMode(), "at " + pegasus.position);
			// On landing the horse is back exactly at the crypt and the hero exactly at the
			// landing point.
			Assert.Equal(Pegasus.Crypt, pegasus.position);
			Assert.Equal(Pegasus.Landing, hero.transform.position);
			Assert.False(rider.GetComponent<CharacterInput>().inputEnabled);
			Assert.False(rider.gameObject.activeSelf);
			EngineHost.Step(30);
			Assert.True(hero.ground.isGrounded);
			// The camera must be behind the hero in z and within 8 units of him on the ground
			// plane.
			Assert.True(Camera.main.transform.position.z < hero.transform.position.z && Flat(Camera.main.transform.position, hero.transform.position) < 8, "the game camera follows the hero again");
		}

		[Fact]
		public void ThePanSequenceTakesTheCameraAndGivesItBack()
		{
			EnterPegaZone();
			CutsceneManager cutscenes = Object.FindObjectOfType<CutsceneManager>();
			CameraControl cameras = Object.FindObjectOfType<CameraControl>();
			EngineHost.Step(2);
			Assert.True(cutscenes.inCutscene);
			// Two frames in, the camera sits exactly at the first shot's transform.
			Assert.Equal(GameObject.Find("Pega Shot 1").transform.position, Camera.main.transform.position);

			EngineHost.Step(90);
			Vector3 panning = Camera.main.transform.position;
			EngineHost.Step(10);
			// Between frames 92 and 102 the camera moves, so the pan is under way.
			Assert.NotEqual(panning, Camera.main.transform.position);

			EngineHost.Step(60);
			Assert.False(cutscenes.inCutscene);
			// Once the cutscene ends, the pan's layer 4 weighs nothing and the flight camera alone
			// drives the view.
			Assert.Equal(0f, cameras.layers.Single(l => l.layerNumber == 4).weight);
			Transform pegasus = GameObject.FindWithTag("Pegasus").transform;
			// The expected spot lies 10 units behind the horse; the camera must be within 4 units
			// of it.
			Vector3 behind = pegasus.position - pegasus.forward * 10;
			Assert.True((Camera.main.transform.position - behind).magnitude < 4, "the flight camera behind the horse, at " + Camera.main.transform.position);
		}

		[Fact]
		public void ALayerFadingInBlendsFromTheCameraAsItStands()
		{
			LevelTests.LoadLevel(CharacterId.Perseus);
			CameraControl cameras = Object.FindObjectOfType<CameraControl>();
			Vector3 standing = Camera.main.transform.position;
			float fov = Camera.main.fieldOfView;
			// With layer 0 removed, the fade has no earlier layer to blend from.
			cameras.RemoveLayer(0);
			cameras.CrossFade(cameras.mainScript, 1f); // the game camera fades in on an empty layer 0
			EngineHost.Step(15);
			// Fifteen frames into the one-second fade, the field of view (to 2 decimals) and the
			// position (within 0.1) must still match the camera as it stood.
			Assert.Equal(fov, Camera.main.fieldOfView, 2);
			Assert.True((Camera.main.transform.position - standing).magnitude < 0.1f, "at " + Camera.main.transform.position + ", not " + standing);
		}

		[Fact]
		public void TheFinalCutsceneFliesOffAndAsksForTheResults()
		{
			Character hero = LevelTests.LoadLevel(CharacterId.Perseus);
			var events = new List<GameEventType>();
			// Records every game state event in order from here on.
			GameEvents.gameStateEvent.Subscribe(events.Add);
			LevelTests.PlayFinalCutscene();
			EngineHost.Step(30);
			// After 30 frames only CompleteLevel has fired, and the hero's input is off.
			Assert.Equal(new[] { GameEventType.CompleteLevel }, events);
			Assert.False(hero.GetComponent<CharacterInput>().inputEnabled);

			// About 340 more frames pass before ShowResults fires; time is stopped once it has.
			EngineHost.Step(340);
			Assert.Equal(new[] { GameEventType.CompleteLevel, GameEventType.ShowResults }, events);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(Pegasus.Crypt.y, hero.transform.position.y, 0);
			Assert.True(GameObject.FindWithTag("Pegasus").transform.position.y > 5, "the Pegasus flies off");
		}
	}
}
