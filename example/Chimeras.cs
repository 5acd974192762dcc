using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The chimeras and Kronos: the scene's chimera control, flying positions and burnable tents; Kronos, the backdrop
	/// boss whose clips' events throw the fireballs that bring enemies in; the ground and flying chimeras' prefabs and
	/// the Makhai fireball.
	/// </summary>
	public static class Chimeras
	{
		/// <summary>The layer of the props the chimeras' fire burns (the tents).</summary>
		public const int TentLayer = 12;

		/// <summary>What the flames hit: the ground, the heroes and the tents.</summary>
		const int FireLayers = (1 << Level.GroundLayer) | (1 << Level.PlayerLayer) | (1 << TentLayer);

		/// <summary>
		/// The chimeras' scene services and props; then what GAME_LEVEL_ENEMIES lists (comma-separated): "kronos" places
		/// Kronos (the waves' Makhai then wait for his fireballs), "chimeras" a ground chimera and two flying ones.
		/// </summary>
		public static void Build()
		{
			ChimeraControl control = Add<ChimeraControl>("ChimeraControl", "ChimeraControl");
			control.minAttackerSwitchInterval = 3;
			control.maxAttackerSwitchInterval = 5;
			Add<FireTargetRegistration>("FireTargetRegistration", "FireTargetRegistration");
			FlyingPositions positions = Add<FlyingPositions>("FlyingPositions", "FlyingPositions");
			foreach (Vector3 p in new[] { new Vector3(-22, 8, 25), new Vector3(22, 8, 25), new Vector3(22, 8, -20), new Vector3(-22, 8, -20) })
				Level.Child(positions.gameObject, "Waypoint").transform.position = p;
			Tent("Tent West", new Vector3(-16, 0, 12));
			Tent("Tent East", new Vector3(16, 0, 12));
			Tent("Tent North", new Vector3(0, 0, 26));

			string[] listed = (Environment.GetEnvironmentVariable("GAME_LEVEL_ENEMIES") ?? "").Split(',');
			if (listed.Contains("kronos"))
				PlaceKronos();
			if (listed.Contains("chimeras"))
			{
				Object.Instantiate(GroundChimera(), new Vector3(0, 0, 8), Quaternion.Euler(0, 180, 0));
				GameObject flying = FlyingChimera();
				Object.Instantiate(flying, new Vector3(-12, 8, 20), Quaternion.Euler(0, 270, 0));
				Object.Instantiate(flying, new Vector3(12, 8, 20), Quaternion.Euler(0, 90, 0));
			}
		}

		/// <summary>
		/// Kronos far ahead, facing the hero: he appears (3 s), then each attack (2 s) throws, at 60% of the clip, a
		/// fireball from a hand for every spawn waiting on him. His effects' switches ride the same clips' events.
		/// </summary>
		public static global::Kronos PlaceKronos()
		{
			var go = new GameObject("Kronos") { tag = "Kronos" };
			go.transform.position = new Vector3(0, 0, 70);
			go.transform.rotation = Quaternion.Euler(0, 180, 0);
			GameObject model = Level.Child(go, "Model");
			model.AddComponent<MeshRenderer>();
			model.transform.localPosition = new Vector3(0, 20, 0);
			model.transform.localScale = new Vector3(20, 40, 10);

			Animation anim = go.AddComponent<Animation>();
			Level.Clip(anim, "idle", 2, WrapMode.Loop, 0);
			// The appear clip plays above idle, which Appear starts beneath it at once.
			Events(Level.Clip(anim, "appear", 3, WrapMode.ClampForever, 1),
				(0.2f, "LavaBodyRise"), (0.3f, "ChestFollow"), (0.5f, "DoBreath"), (0.7f, "LeftHandImpact"), (0.8f, "StopBreath"));
			Events(Level.Clip(anim, "attack", 2, WrapMode.ClampForever, 1),
				(0.1f, "SetArmOn"), (0.1f, "ArmFollow"), (0.4f, "LavaRightHandRise"), (0.5f, "SetSprayOn"), (0.6f, "Fire"),
				(0.6f, "RightHandImpact"), (0.9f, "SetArmOff"));
			AnimationProperties properties = go.AddComponent<AnimationProperties>();
			properties._anim = anim;
			properties.propertyList = AnimationEntry.GetList(properties);

			KronosEffects effects = go.AddComponent<KronosEffects>();
			effects.rightHandImpact = Emitting(go, "Right Hand Impact");
			effects.leftHandImpact = Emitting(go, "Left Hand Impact");
			effects.lavaRightHandRise = Emitting(go, "Lava Right Hand");
			effects.laveBodyRise = Emitting(go, "Lava Body");
			effects.lavaChest = Emitting(go, "Lava Chest");
			effects.lavaArm = Emitting(go, "Lava Arm");
			effects.lavaSpray = Emitting(go, "Lava Spray");
			effects.fireBreath = Emitting(go, "Fire Breath");
			effects.chestBone = Enemies.Point(go, "Chest", new Vector3(0, 30, 0));
			effects.armBone = Enemies.Point(go, "Arm", new Vector3(-9, 28, 0));
			effects.head = Enemies.Point(go, "Head", new Vector3(0, 38, 0));

			GameObject hands = Level.Child(go, "Fireball Spawn Positions");
			hands.AddComponent<FireballSpawnPositions>();
			Enemies.Point(hands, "Right Hand", new Vector3(-10, 25, -4));
			Enemies.Point(hands, "Left Hand", new Vector3(10, 25, -4));
			return go.AddComponent<global::Kronos>();
		}

		/// <summary>The fireball Kronos throws for a spawn: it arcs to the spawn's place, cracks the ground and is gone.</summary>
		public static GameObject Fireball()
		{
			GameObject ball = EngineHost.Prefab(new GameObject("Fireball"));
			ball.AddComponent<MeshRenderer>();
			MakhaiFireball fireball = ball.AddComponent<MakhaiFireball>();
			fireball.emitter = Level.Child(ball, "Fire").AddComponent<ParticleEmitter>();
			fireball.impactPrefab = EngineHost.Prefab(new GameObject("Fireball Impact"));
			fireball.crack = EngineHost.Prefab(new GameObject("Crack")).transform;
			fireball.groundLayer = 1 << Level.GroundLayer;
			fireball.audioPlayer = ball.AddComponent<AudioPlayer>();
			return ball;
		}

		/// <summary>
		/// A ground chimera: it bursts out of the ground (after Kronos' fireball when he is there), keeps 12 m ahead of
		/// its target to breathe fire (2 s bursts, 5 s apart), and between bursts closes in to fight with its claws.
		/// </summary>
		public static GameObject GroundChimera()
		{
			GameObject root = Enemies.Enemy("Chimera", 200, 15, new[] { "Ground-Spawn", "Air-BreathFire" });
			GameObject brain = root.transform.Find("Brain").gameObject;
			CharacterEvents events = root.GetComponent<CharacterEvents>();
			Animation anim = Level.Find<Animation>(root);
			AI_Prioritizer_ChimeraGround prioritizer = brain.AddComponent<AI_Prioritizer_ChimeraGround>();
			Brain(prioritizer, out prioritizer.getHit, out prioritizer.getDead);
			prioritizer.combatant.combatantType = CombatantType.Chimera;

			var spawn = brain.AddComponent<AI_A_SpawnSequence_Chimera>();
			spawn.combatant = prioritizer.combatant;
			spawn.animation = anim;
			spawn.idleAnimation = "idle";
			spawn.graphic = anim.transform;
			spawn.renderer = anim.GetComponent<Renderer>();
			spawn.renderer.enabled = false;
			spawn.startPosition = Enemies.Point(root, "Burst Start", new Vector3(0, -3, 0));
			spawn.endPosition = spawn.effectPosition = Enemies.Point(root, "Burst End", Vector3.zero);
			spawn.appearPrefab = EngineHost.Prefab(new GameObject("Chimera Burst"));
			spawn.craterPrefab = EngineHost.Prefab(new GameObject("Crater"));
			spawn.rumblePlayer = root.AddComponent<AudioPlayer>();
			spawn.fireballPrefab = Fireball();
			prioritizer.waitForSpawnSequence = brain.AddComponent<AI_B_WaitForSpawnSequence_Chimera>();
			prioritizer.waitForSpawnSequence.spawnSequence = spawn;
			prioritizer.waitForSpawnSequence.characterEvents = events;

			AI_A_FireAtTargetFlying fire = Fire(root, brain, anim, new Vector3(0, 1.5f, 1.2f));
			var permission = brain.AddComponent<AI_I_ChimeraFiringPermission>();
			var spot = brain.AddComponent<AI_I_FindFiringPosition>();
			spot.combatant = prioritizer.combatant;
			spot.characterEvents = events;
			prioritizer.fireAtTarget = brain.AddComponent<AI_B_Ranged_FireAtTarget>();
			prioritizer.fireAtTarget.firePermission = permission;
			prioritizer.fireAtTarget.findFiringPosition = spot;
			prioritizer.fireAtTarget.fireAtTarget = fire;
			prioritizer.moveToFiringPosition = brain.AddComponent<AI_B_Ranged_MoveToFiringRange>();
			prioritizer.moveToFiringPosition.firePermission = permission;
			prioritizer.moveToFiringPosition.findFiringPosition = spot;
			prioritizer.moveToFiringPosition.fireAtTarget = fire;
			prioritizer.attackMeleeTarget = brain.AddComponent<AI_B_Melee_AttackTarget_Chimera>();
			prioritizer.attackMeleeTarget.firePermission = permission;
			prioritizer.attackMeleeTarget.attackMelee = brain.AddComponent<AI_A_AttackMelee>();
			prioritizer.attackMeleeTarget.attackMelee.characterEvents = events;
			prioritizer.attackMeleeTarget.attackMelee.animation = anim;
			prioritizer.moveToAttackTarget = brain.AddComponent<AI_B_Melee_MoveToAttackTarget>();
			prioritizer.moveToAttackTarget.characterEvents = events;
			prioritizer.idleBehaviour = prioritizer.endGameBehaviour = brain.AddComponent<AI_B_Idle>();
			return root;
		}

		/// <summary>
		/// A flying chimera: it flies between the flying positions, breathing fire at the tents it passes; given the
		/// attack clearance while out of view, it swoops into view and hovers to breathe fire at the hero (3 s).
		/// </summary>
		public static GameObject FlyingChimera()
		{
			var root = new GameObject("Chimera") { tag = "Chimera", layer = Enemies.EnemyLayer };
			EngineHost.Prefab(root);
			CharacterEvents events = root.AddComponent<CharacterEvents>();
			CharacterStatus status = root.AddComponent<CharacterStatus>();
			status.characterEvents = events;
			status.maxHealth = status.health = 120;
			Combatant combatant = root.AddComponent<Combatant>();
			combatant.characterEvents = events;
			combatant.faction = CombatFaction.badGuys;
			combatant.combatantType = CombatantType.Chimera;
			combatant.registerOnStart = true;
			NavigationEntity entity = root.AddComponent<NavigationEntity>();
			root.AddComponent<LimbLookup>();
			root.AddComponent<CleanUpAfterDeath>().characterEvents = events;
			GameObject body = Level.Child(root, "torso");
			SphereCollider sphere = body.AddComponent<SphereCollider>();
			sphere.radius = 1.5f;
			body.AddComponent<CombatDamageCollider>().characterEvents = events;

			// The Chimera script sits beside the renderer, whose visibility tells the control when it is out of view.
			GameObject model = Level.Child(root, "Model");
			model.AddComponent<MeshRenderer>();
			Chimera chimera = model.AddComponent<Chimera>();
			chimera.combatant = combatant;
			chimera.characterEvents = events;
			Animation anim = model.AddComponent<Animation>();
			Level.Clip(anim, "Air-Idle", 1, WrapMode.Loop, 0);
			Level.Clip(anim, "Air-BreathFire", 1, WrapMode.Loop, 1);
			Level.Clip(anim, "gethit1", 1, WrapMode.Once, 2);
			Level.Clip(anim, "gethit2", 1, WrapMode.Once, 2);

			GameObject brain = Level.Child(root, "Brain");
			AI_Prioritizer_Chimera prioritizer = brain.AddComponent<AI_Prioritizer_Chimera>();
			prioritizer.combatant = combatant;
			combatant.brain = prioritizer;
			prioritizer.characterEvents = events;
			brain.AddComponent<AI_A_FocusOn>().navigationEntity = entity;
			AI_A_Fly fly = brain.AddComponent<AI_A_Fly>();
			fly.rootTransform = root.transform;
			fly.terrainLayers = 1 << Level.GroundLayer;
			fly.animation = anim;
			AI_A_FireAtTargetFlying fire = Fire(root, brain, anim, new Vector3(0, 0, 2));

			var circuit = brain.AddComponent<AI_B_FlyToFlyingPosition>();
			circuit.flying = fly;
			var getHit = brain.AddComponent<AI_B_Instinct_TEST_GetHitFlying>();
			getHit.characterEvents = events;
			getHit.getHitAction = brain.AddComponent<AI_A_GetHit_Simple>();
			((AI_A_GetHit_Simple)getHit.getHitAction).animation = anim;
			getHit.flyingBehaviour = circuit;
			var view = brain.AddComponent<AI_A_ChimeraMoveIntoView>();
			view.rootTransform = root.transform;
			view.groundLayers = 1 << Level.GroundLayer;
			view.attackSounds = root.GetComponent<CharacterAttackSounds>();
			var moveIntoView = brain.AddComponent<AI_B_Chimera_MoveIntoView>();
			moveIntoView.moveIntoView = view;
			var hover = brain.AddComponent<AI_B_Chimera_AttackPlayer_Hovering>();
			hover.moveIntoView = view;
			hover.fireAtPlayer = brain.AddComponent<AI_A_FireAtPlayer_Hovering>();
			hover.fireAtPlayer.fireAtTarget = fire;
			var firing = brain.AddComponent<AI_B_FlyToFlyingPosition_Firing>();
			firing.fireTargeting = brain.AddComponent<AI_I_FireTargetFinding>();
			firing.flying = fly;
			firing.firing = fire;

			prioritizer.getHit = getHit;
			prioritizer.attackHovering = hover;
			prioritizer.moveIntoView = moveIntoView;
			prioritizer.flyToFlyingPositionFiring = firing;
			prioritizer.flyToFlyingPosition = circuit;
			prioritizer.idleBehaviour = brain.AddComponent<AI_B_Idle>();
			Effects.Enemy(root);
			return root;
		}

		/// <summary>For `screen`: Kronos' clip, the fireballs in flight and whether each fire target burns.</summary>
		public static IEnumerable<string> Describe()
		{
			foreach (global::Kronos kronos in Object.FindObjectsOfType<global::Kronos>())
			{
				AnimationState playing = kronos.GetComponent<Animation>().Cast<AnimationState>().Where(s => s.enabled && s.weight > 0).OrderByDescending(s => s.layer).FirstOrDefault();
				yield return "Kronos playing '" + (playing == null ? "" : playing.name) + "'";
			}
			foreach (MakhaiFireball ball in Object.FindObjectsOfType<MakhaiFireball>())
				yield return "fireball at " + Level.V(ball.transform.position);
			foreach (FireTarget target in Object.FindObjectsOfType<FireTarget>().OrderBy(t => t.name))
			{
				ParticleEmitter flames = target.GetComponentInChildren<ParticleEmitter>();
				yield return "fire target '" + target.name + "' at " + Level.V(target.transform.position) + (flames != null && flames.emit ? " burning" : "");
			}
		}

		/// <summary>
		/// The brain's prioritizer on the enemy's combatant, with its death and hit instincts.
		/// </summary>
		static void Brain(AI_BehaviourPrioritizer prioritizer, out AI_B_Instinct_TEST_GetHit getHit, out AI_B_Instinct_TEST_Dead getDead)
		{
			GameObject root = prioritizer.transform.parent.gameObject;
			GameObject brain = prioritizer.gameObject;
			Animation anim = Level.Find<Animation>(root);
			prioritizer.combatant = root.GetComponent<Combatant>();
			prioritizer.combatant.brain = prioritizer;
			prioritizer.characterEvents = root.GetComponent<CharacterEvents>();
			getDead = brain.AddComponent<AI_B_Instinct_TEST_Dead>();
			getDead.characterStatus = root.GetComponent<CharacterStatus>();
			getDead.deathAction = brain.AddComponent<AI_A_GetDead>();
			getDead.deathAction.animation = anim;
			getDead.deathAction.deathAnimations = new[] { "death1" };
			getHit = brain.AddComponent<AI_B_Instinct_TEST_GetHit>();
			getHit.characterEvents = prioritizer.characterEvents;
			var hit = brain.AddComponent<AI_A_GetHit_Simple>();
			hit.animation = anim;
			getHit.getHitAction = hit;
		}

		/// <summary>
		/// The chimera's mouth (a fire-breathing weapon: its flames fly at 30 m/s, 4 damage each, every 0.5 s, and set the
		/// ground they hit burning) and the breathing action that aims it, with the chimera's sounds.
		/// </summary>
		static AI_A_FireAtTargetFlying Fire(GameObject root, GameObject brain, Animation anim, Vector3 mouthAt)
		{
			GameObject head = Level.Child(root, "Mouth");
			head.transform.localPosition = mouthAt;
			ChimeraFireMouth mouth = head.AddComponent<ChimeraFireMouth>();
			mouth.owner = root;
			mouth.damage = 4;
			mouth.damageType = DamageType.environmental;
			mouth.emitters = new[] { Level.Child(head, "Flames").AddComponent<ParticleEmitter>(), Level.Child(head, "Flame Core").AddComponent<ParticleEmitter>() };
			mouth.emitters[0].localVelocity = new Vector3(0, 0, 10);
			mouth.emitters[1].localVelocity = new Vector3(0, 0, 15);
			mouth.referenceEmitter = mouth.emitters[0];
			mouth.referenceEmitter2 = mouth.emitters[1];
			GameObject flame = EngineHost.Prefab(new GameObject("Fire Projectile"));
			flame.AddComponent<FireProjectile>().impactLayers = FireLayers;
			mouth.fireProjectilePrefab = flame;
			GameObject groundFire = EngineHost.Prefab(new GameObject("Ground Fire"));
			groundFire.AddComponent<ParticleEmitter>().emit = false;
			groundFire.AddComponent<FireGroundImpact>();
			mouth.impactEffectPrefab = groundFire;

			AudioPlayer voice = root.GetComponent<AudioPlayer>() ?? root.AddComponent<AudioPlayer>();
			AI_A_FireAtTargetFlying fire = brain.AddComponent<AI_A_FireAtTargetFlying>();
			fire.fireMouth = mouth;
			fire.animation = anim;
			fire.weaponSounds = root.AddComponent<CharacterWeaponSounds>();
			fire.weaponSounds.audioPlayer = voice;
			fire.attackSounds = root.AddComponent<CharacterAttackSounds>();
			fire.attackSounds.audioPlayer = voice;
			return fire;
		}

		/// <summary>A tent the flying chimeras burn: a fire target whose hit zone takes the flames and sets it alight for 3 s.</summary>
		static void Tent(string name, Vector3 at)
		{
			var tent = new GameObject(name) { layer = TentLayer };
			tent.transform.position = at;
			tent.AddComponent<MeshRenderer>();
			BoxCollider box = tent.AddComponent<BoxCollider>();
			box.size = new Vector3(3, 2, 3);
			box.center = new Vector3(0, 1, 0);
			CharacterEvents events = tent.AddComponent<CharacterEvents>();
			tent.AddComponent<CombatDamageCollider>().characterEvents = events;
			tent.AddComponent<FireTarget>();
			GameObject flames = Level.Child(tent, "Flames");
			flames.AddComponent<ParticleEmitter>().emit = false;
			CharacterOnFire onFire = tent.AddComponent<CharacterOnFire>();
			onFire.characterEvents = events;
			onFire.emitterStoppers = new List<WaitAndStopEmit> { flames.AddComponent<WaitAndStopEmit>() };
		}

		static GameObject Emitting(GameObject parent, string name)
		{
			GameObject effect = Level.Child(parent, name);
			effect.AddComponent<ParticleEmitter>().emit = false;
			return effect;
		}

		static void Events(AnimationClip clip, params (float at, string function)[] events)
		{
			foreach (var (at, function) in events)
				clip.AddEvent(new AnimationEvent { time = at * clip.length, functionName = function });
		}
	}
}
