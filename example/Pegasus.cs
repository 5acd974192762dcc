using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The level's Pegasus part and its cutscenes: behind the hero's start the Pega cutscene (a camera pan while the
	/// winged horse runs in), then flight on the Pegasus with the hero's rider riding its saddle and shooting at two
	/// tents (fire targets); a turn to the right reaches the back-to-ground zone; ahead of the landing spot the final
	/// cutscene flies off and asks for the results.
	/// </summary>
	public static class Pegasus
	{
		/// <summary>Where the hero and the parked Pegasus are kept out of sight: below the level, inside the playable area.</summary>
		public static readonly Vector3 Crypt = new Vector3(0, -30, 0);

		/// <summary>The Pega cutscene's zone, 4 m behind the hero's start.</summary>
		public static readonly Vector3 PegaZone = new Vector3(0, 1, -10);

		/// <summary>Where the flight starts, heading +z.</summary>
		public static readonly Vector3 FlightStart = new Vector3(0, 0, -16);

		/// <summary>Where the hero lands on foot, facing +z; where the final cutscene puts him (left of the start's line).</summary>
		public static readonly Vector3 Landing = new Vector3(-8, 0, 2), FinalZone = new Vector3(-8, 1, 8);

		/// <summary>The fire targets the rider shoots at from the air.</summary>
		public static readonly Vector3[] Tents = { new Vector3(-3, 0, -2), new Vector3(3, 0, 6) };

		/// <returns>The final cutscene and its pan, for the level's last phase to start.</returns>
		public static TriggeredEvent[] Build()
		{
			CameraControl cameras = Object.FindObjectOfType<CameraControl>();
			PlayerSpawner spawner = Object.FindObjectOfType<PlayerSpawner>();
			foreach (CharacterPrefabLink link in spawner.prefabs)
			{
				CharacterPlayerCutscene cutscene = link.prefab.AddComponent<CharacterPlayerCutscene>();
				cutscene.navigationEntity = link.prefab.GetComponent<NavigationEntity>();
				cutscene.characterStatus = link.prefab.GetComponent<CharacterStatus>();
			}

			// The winged horse, parked in the crypt until the flight; the crypt's floor holds the entombed hero.
			GameObject pegasus = Horse("Pegasus", true);
			pegasus.tag = "Pegasus";
			pegasus.transform.position = FlightStart;
			var floor = new GameObject("Crypt Floor").AddComponent<BoxCollider>();
			floor.size = new Vector3(30, 1, 30);
			floor.center = Crypt - new Vector3(0, 0.5f, 0);
			CharacterCrypt crypt = Add<CharacterCrypt>("Crypt");
			crypt.playerPosition = Point("Crypt Spot", Crypt, 0);

			var pegaCam = Level.Child(cameras.gameObject, "Pegasus Camera").AddComponent<PegasusCam>();
			TogglePegasusMode toggle = Add<TogglePegasusMode>("Pegasus Mode");
			toggle.postPegaPosition = Point("Landing", Landing, 0);
			toggle.pegaCam = pegaCam;
			toggle.gameCam = cameras.mainScript;
			toggle.crypt = crypt;
			toggle.levelPhaseToStart = Phase<AttackPhase>("Flight Phase");
			toggle.prefabs = Scenes.Heroes.Select(h => new CharacterPrefabLink { character = h.id, prefab = Rider(h) }).ToList();
			TriggeredPegaMode pegaMode = Add<TriggeredPegaMode>("Pega Mode Toggle");
			pegaMode.togglePega = toggle;

			// The Pega cutscene: input off and a camera pan while the horse runs in, then flight mode.
			GameObject runner = EngineHost.Prefab(Horse("Pegasus Runner", false));
			TriggeredPegaCutscene pegaCutscene = Add<TriggeredPegaCutscene>("Pega Cutscene");
			pegaCutscene.playerPos = Point("Cutscene Hero", new Vector3(0, 0, -11), -90);
			pegaCutscene.pegaStartPos = Point("Runner Start", new Vector3(-12, 0, -16), 90);
			pegaCutscene.pegaEndPos = Point("Runner End", FlightStart, 0);
			pegaCutscene.pegaPref = runner;
			IntroPhase pegaPhase = Phase<IntroPhase>("Pega Cutscene Phase");
			pegaPhase.panSequence = Pan("Pega Pan",
				Shot(Spot("Pega Shot 1", new Vector3(5, 2.5f, -5), pegaCutscene.playerPos), CameraCutType.hardcut, 2),
				Shot(PanTo("Pega Shot 2", new Vector3(6, 3, -20), new Vector3(-3, 5, -24), pegaCutscene.pegaEndPos), CameraCutType.crossfade, 2));
			pegaPhase.eventsOnActivate = new TriggeredEvent[] { pegaCutscene };
			pegaPhase.eventsOnComplete = new TriggeredEvent[] { pegaMode };
			Zone("Pega Zone", PegaZone, new Vector3(6, 2, 2)).AddComponent<TriggerLevelPhase>().phasesToStart.Add(pegaPhase);

			// Two tents to shoot from the air, and the zone in the air to the right of the course that ends the flight.
			foreach (Vector3 place in Tents)
				Tent(place);
			// Tents are the flight's targets: the hero on foot and his sword pass through them.
			Physics.IgnoreLayerCollision(Level.PlayerLayer, Chimeras.TentLayer);
			Zone("Ground Zone", new Vector3(20, 7, 5), new Vector3(4, 14, 50)).AddComponent<TriggeredEventsTrigger>().eventsToTrigger = new TriggeredEvent[] { pegaMode };

			// The final cutscene, with its pan, which the level's last phase starts.
			TriggeredFinalCutscene final = Add<TriggeredFinalCutscene>("Final Cutscene");
			final.startPos = Point("Final Hero", FinalZone - Vector3.up, 90);
			final.pegaStartPos = Point("Final Runner Start", new Vector3(-20, 0, 11), 90);
			final.pegaEndPos = Point("Final Runner End", new Vector3(-9, 0, 11), 90);
			final.flightStart = Point("Final Flight Start", new Vector3(-8, 2, 11), 0);
			final.flightEnd = Point("Final Flight End", new Vector3(-8, 15, 31), 0);
			final.pegaPref = runner;
			final.crypt = crypt;
			TriggeredCameraPanSequence finalPan = Add<TriggeredCameraPanSequence>("Final Pan");
			finalPan.panSequence = Pan("Final Pan Sequence",
				Shot(Spot("Final Shot 1", new Vector3(-2, 3, 3), final.startPos), CameraCutType.hardcut, 4.5f),
				Shot(PanTo("Final Shot 2", new Vector3(-12, 3, 3), new Vector3(-4, 3, 4), final.pegaEndPos), CameraCutType.crossfade, 3),
				Shot(Spot("Final Shot 3", new Vector3(0, 4, 7), pegasus.transform), CameraCutType.crossfade, 8));
			return new TriggeredEvent[] { final, finalPan };
		}

		/// <summary>
		/// A winged horse: the model with its clips (flying blends and the ground run), the saddle limb, and for the
		/// one that flies its input, steering, altitude control, flight animation and a trigger sphere for the zones.
		/// </summary>
		static GameObject Horse(string name, bool flies)
		{
			var root = new GameObject(name);
			var model = Level.Child(root, "Model");
			Animation anim = model.AddComponent<Animation>();
			Level.Clip(anim, "Ground-Running", 0.6f, WrapMode.Loop, 0);
			model.AddComponent<CharacterAnimationSets>().animations = new CharacterAnimationSets.AnimationEntry[0];
			if (!flies)
				return root;
			foreach (string clip in FlyingClips)
				Level.Clip(anim, clip, 1f, WrapMode.Loop, 0);
			Level.Child(model, "saddle").transform.localPosition = new Vector3(0, 1.6f, 0);
			root.AddComponent<LimbLookup>();
			PegasusInput input = root.AddComponent<PegasusInput>();
			PegasusMovementController movement = root.AddComponent<PegasusMovementController>();
			movement.input = input;
			movement.rotationSpeed = 60;
			root.AddComponent<AltitudeControl>().castLayers = 1 << Level.GroundLayer;
			PegasusMovementAnimation flight = root.AddComponent<PegasusMovementAnimation>();
			flight.input = input;
			flight.blendTime = 0.3f;
			root.AddComponent<Rigidbody>().isKinematic = true;
			SphereCollider body = root.AddComponent<SphereCollider>();
			body.isTrigger = true;
			body.center = new Vector3(0, 1, 0);
			body.radius = 1.5f;
			return root;
		}

		static readonly string[] FlyingClips = { "Flying-Idle", "Flying-Fast", "Flying-Slow", "Flying-Left", "Flying-Right", "Flying-Up", "Flying-Down" };

		/// <summary>
		/// A hero riding the Pegasus: status, combatant and input (off until flight mode), the mounter on the saddle, the
		/// riding clips copied from the horse's, and a bow whose shot clip prepares and releases a guided arrow.
		/// </summary>
		static GameObject Rider(CharacterSelectionInfo info)
		{
			var root = new GameObject(info.id + " Rider") { layer = Level.PlayerLayer };
			EngineHost.Prefab(root);
			// In the air: the flying foes face him, the ground enemies keep to the hero on foot.
			Combatant combatant = Level.PlayerCharacter(root, CombatFaction.goodGuysInAir);
			CharacterInput input = root.AddComponent<CharacterInput>();
			root.AddComponent<PegasusMounter>();
			root.AddComponent<PegasusRidingAnimations>().dependentAnimations =
				FlyingClips.Select(c => new StringTranslator { original = c, translation = c.Replace("Flying", "Riding") }).ToArray();

			var model = Level.Child(root, "Model");
			foreach (string bone in new[] { "Torso", "weapon_right" })
				Level.Child(model, bone);
			Animation anim = model.AddComponent<Animation>();
			foreach (string clip in FlyingClips)
				Level.Clip(anim, clip.Replace("Flying", "Riding"), 1f, WrapMode.Loop, 0);
			AnimationClip shot = Level.Clip(anim, "Bow-Shoot", 0.6f, WrapMode.Once, 2);
			AnimationProperties properties = model.AddComponent<AnimationProperties>();
			properties._anim = anim;
			properties.propertyList = AnimationEntry.GetList(properties);
			model.AddComponent<CharacterAnimationSets>().animations = new CharacterAnimationSets.AnimationEntry[0];

			PlayerTargeting targeting = root.AddComponent<PlayerTargeting>();
			AmmoStorage ammo = root.AddComponent<AmmoStorage>();
			ammo.startingAmmo = new[] { new AmmoStorage.AmmoSet { type = AmmoType.Arrows } };
			BowDescription bow = Level.Child(root, "Bow").AddComponent<BowDescription>();
			bow.weaponIdentifier = "_bow";
			bow.requiredXPLevel = 0;
			bow.selectionButton = "";
			bow.selectedParentNode = "weapon_right";
			bow.root = Level.Child(bow.gameObject, "Bow Model").transform;
			bow.attacks = new[] { new AttackDescription { button = "Fire1", animations = new[] { "Bow-Shoot" } } };
			bow.ammoStorage = ammo;
			bow.ammoType = AmmoType.Arrows;
			bow.targeting = targeting;
			bow.targetingPreset = new TargetingPreset(0, 20, 0.3f);
			bow.numberOfProjectiles = 1;
			bow.spreadAngle = bow.fireDuration = bow.aimUpOffset = 0;
			bow.projectilePrefab = Arrow();
			AnimationEventsDistributor distributor = model.AddComponent<AnimationEventsDistributor>();
			foreach (var (time, name) in new[] { (0.1f, "PrepareArrow"), (0.4f, "ReleaseArrow") })
			{
				distributor.Add(name, bow.gameObject);
				shot.AddEvent(new AnimationEvent { time = time, functionName = "Forward", stringParameter = name });
			}
			CharacterCombatController combat = root.AddComponent<CharacterCombatController>();
			combat.combatant = combatant;
			combat.meleeTargeting = targeting;
			combat.weapons = new WeaponDescription[] { bow };
			combat.blockAnimation = "";
			CharacterCombatInput combatInput = root.AddComponent<CharacterCombatInput>();
			combatInput.combat = combat;
			combatInput.characterInput = input;
			return root;
		}

		/// <summary>An arrow that steers at its target and hurts what it meets on the enemies' and the tents' layers.</summary>
		static GameObject Arrow()
		{
			var arrow = EngineHost.Prefab(new GameObject("Arrow"));
			GuidedProjectile projectile = arrow.AddComponent<GuidedProjectile>();
			projectile.effects = new EffectController[0];
			projectile.linecastMask = (1 << Enemies.EnemyLayer) | (1 << Chimeras.TentLayer);
			projectile.speed = 30;
			projectile.damage = 25;
			projectile.damageType = DamageType.ballistic;
			return arrow;
		}

		/// <summary>A tent on the enemies' side: a fire target with health and a hit zone.</summary>
		static void Tent(Vector3 place)
		{
			var tent = new GameObject("Tent") { layer = Chimeras.TentLayer };
			tent.transform.position = place;
			CharacterEvents events = tent.AddComponent<CharacterEvents>();
			CharacterStatus status = tent.AddComponent<CharacterStatus>();
			status.characterEvents = events;
			status.maxHealth = status.health = 100;
			Combatant combatant = tent.AddComponent<Combatant>();
			combatant.faction = CombatFaction.badGuysInAir;
			combatant.characterEvents = events;
			combatant.registerOnStart = true;
			tent.AddComponent<FireTarget>();
			BoxCollider box = tent.AddComponent<BoxCollider>();
			box.size = new Vector3(3, 2, 3);
			box.center = new Vector3(0, 1, 0);
			tent.AddComponent<CombatDamageCollider>().characterEvents = events;
		}

		/// <summary>A trigger box on the ground that the hero's controller or the Pegasus' sphere sets off.</summary>
		static GameObject Zone(string name, Vector3 center, Vector3 size)
		{
			BoxCollider box = Add<BoxCollider>(name);
			box.isTrigger = true;
			box.transform.position = center;
			box.size = size;
			return box.gameObject;
		}

		/// <summary>A level phase with its lists empty, as the inspector leaves them.</summary>
		static T Phase<T>(string name) where T : LevelPhase
		{
			T phase = Add<T>(name);
			phase.unlocks = new List<LevelPhase>();
			phase.deactivates = new List<LevelPhase>();
			phase.unlockOnFailure = new List<LevelPhase>();
			phase.eventsOnStart = new List<TriggeredEvent>();
			return phase;
		}

		static Transform Point(string name, Vector3 position, float yaw)
		{
			Transform t = new GameObject(name).transform;
			t.position = position;
			t.rotation = Quaternion.Euler(0, yaw, 0);
			return t;
		}

		static CameraPanSequence Pan(string name, params CameraShot[] shots)
		{
			CameraPanSequence pan = Add<CameraPanSequence>(name);
			pan.shots = shots.ToList();
			return pan;
		}

		static CameraShot Shot(TargetedCameraScript script, CameraCutType cut, float duration)
		{
			return new CameraShot { cameraScript = script, cutType = cut, cutDuration = 1, shotDuration = duration, eventsOnSkip = new TriggeredEvent[0] };
		}

		/// <summary>A fixed camera at a spot, looking at its target.</summary>
		static CameraFixedSpot Spot(string name, Vector3 position, Transform target)
		{
			CameraFixedSpot spot = Add<CameraFixedSpot>(name);
			spot.transform.position = position;
			spot.target = target;
			spot.forceWorldUp = true;
			return spot;
		}

		/// <summary>A camera that pans from one spot to another, looking at its target.</summary>
		static CameraPanToTarget PanTo(string name, Vector3 from, Vector3 to, Transform target)
		{
			CameraPanToTarget pan = Add<CameraPanToTarget>(name);
			pan.origin = Point(name + " Origin", from, 0);
			pan.destination = Point(name + " Destination", to, 0);
			pan.target = target;
			return pan;
		}
	}
}
