using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// Scene 2, the level: the ground, the control axis, a small navigation mesh, the playable area, the scene's
	/// registries, the layered camera, the HUD base and the player spawner with both heroes' prefabs.
	/// </summary>
	public static class Level
	{
		/// <summary>The Unity layers the level uses: the ground the heroes walk on, and the heroes.</summary>
		public const int GroundLayer = 9, PlayerLayer = 10;

		/// <summary>Where the hero starts, facing along the ActionAxis (+z).</summary>
		public static readonly Vector3 SpawnPoint = new Vector3(0, 0, -6);

		public static void Build()
		{
			Add<GameEvents>("GameEvents");
			Add<FadeIn>("FadeIn").mode = FaderMode.MESH_FADER;
			Add<AnalyticsSelectedCharacterEvent>("Analytics");

			var ground = new GameObject("Ground") { layer = GroundLayer };
			BoxCollider box = ground.AddComponent<BoxCollider>();
			box.size = new Vector3(60, 1, 60);
			box.center = new Vector3(0, -0.5f, 0);
			Add<ActionAxis>("ActionAxis", "ActionAxis");
			// A 4 x 4 grid of 5 m squares round the origin (x and z from -10 to 10).
			NavigationGrid(4, 4, -10, -10, 5, i => "Polygon " + i);
			PlayableAreaManager areas = Add<PlayableAreaManager>("Playable Area", "PlayableArea");
			areas.gameObject.AddComponent<PlayableArea>().safeRadius = 12;
			Add<CombatantRegistration>("CombatantRegistration", "CombatantRegistration");
			Add<CutsceneManager>("CutsceneManager", "CutsceneManager");
			Add<CharacterLevelMonitor>("CharacterLevelMonitor", "CharacterLevelMonitor");
			FlockCreator flock = Add<FlockCreator>("Flock");
			Add<AI_MeleeCombatControl>("AI_MeleeCombatControl", "AI_MeleeCombatControl");

			// The camera system: the main camera below it, the game camera as the main script of its layers.
			CameraControl cameras = Add<CameraControl>("Camera System", "CameraSystem");
			var main = new GameObject("Main Camera") { tag = "MainCamera" };
			main.transform.parent = cameras.transform;
			cameras.mainCamera = main.AddComponent<Camera>();
			cameras.mainCamera.cullingMask = ~(1 << HudLayer);
			GameCam game = cameras.gameObject.AddComponent<GameCam>();
			game.surfaceLayers = 1 << GroundLayer;
			cameras.mainScript = game;
			cameras.defaultAdditiveScript = cameras.gameObject.AddComponent<CameraShaker>();

			HudCamera();
			Master2D master = Add<Master2D>("Master2D", "Master2D");
			HUDLayers layers = HudBase("level");
			Pause.Build(master, layers, cameras.mainCamera);
			Results.Build(master, layers);
			Ranged.Build();

			PlayerSpawner spawner = Add<PlayerSpawner>("PlayerSpawner", "PlayerSpawner");
			spawner.spawnPoint = new GameObject("Spawn Point").transform;
			spawner.spawnPoint.position = SpawnPoint;
			spawner.addToFlock = flock;
			spawner.prefabs = Scenes.Heroes.Select(h => new CharacterPrefabLink { character = h.id, prefab = Hero(h) }).ToList();

			LevelHud.Build();

			// The waves bring the enemies; GAME_LEVEL_ENEMIES adds Kronos or chimeras standing in the level.
			Chimeras.Build();
			Waves.Build(flock, Pegasus.Build());
			Effects.Build();
		}

		/// <summary>
		/// A navigation mesh of square polygons, columns along x and rows along z from (x, z), each with its corners as
		/// children and named by its index.
		/// </summary>
		public static NavigationMesh NavigationGrid(int columns, int rows, float x, float z, float size, System.Func<int, string> name)
		{
			var mesh = new GameObject("NavigationMesh").AddComponent<NavigationMesh>();
			for (int i = 0; i < columns * rows; i++)
			{
				float px = x + (i % columns) * size, pz = z + (i / columns) * size;
				var polygon = new GameObject(name(i));
				polygon.transform.parent = mesh.transform;
				foreach (Vector3 corner in new[] { new Vector3(px, 0, pz), new Vector3(px + size, 0, pz), new Vector3(px + size, 0, pz + size), new Vector3(px, 0, pz + size) })
				{
					var c = new GameObject("Corner");
					c.transform.parent = polygon.transform;
					c.transform.position = corner;
				}
				polygon.AddComponent<NavigationPolygon>();
			}
			return mesh;
		}

		/// <summary>
		/// A hero's prefab from its selection data: a faster hero runs faster (the running clip's root motion).
		/// The model child holds the animations, the limbs are empty bones, the sword is the weapon set.
		/// </summary>
		static GameObject Hero(CharacterSelectionInfo info)
		{
			var root = new GameObject(info.id.ToString()) { tag = Character.PLAYERCHARACTER_TAG, layer = PlayerLayer };
			EngineHost.Prefab(root);
			CharacterController controller = root.AddComponent<CharacterController>();
			controller.height = 2;
			controller.radius = 0.4f;
			controller.center = new Vector3(0, 1, 0);
			Combatant combatant = PlayerCharacter(root, CombatFaction.goodGuys);
			root.AddComponent<CharacterGroundedChecker>().keepGroundedFor = 0.1f;
			CharacterEvents events = combatant.characterEvents;
			root.AddComponent<PlayableAreaMember>();
			CharacterInputPlayer input = root.AddComponent<CharacterInputPlayer>();
			input.characterEvents = events;
			CharacterMovementRMC movement = root.AddComponent<CharacterMovementRMC>();
			movement.characterInput = input;
			movement.combatant = combatant;

			var model = Child(root, "Model");
			foreach (string bone in new[] { "Torso", "weapon_right", "back" })
				Child(model, bone);
			Animation anim = model.AddComponent<Animation>();
			float speed = info.attributes.Single(a => a.type == CharacterAttributeType.SPEED).value;
			Clip(anim, "IdleFriendly", 2f, WrapMode.Loop, 0);
			Clip(anim, "IdleHostile", 2f, WrapMode.Loop, 0);
			Clip(anim, "Running", 0.8f, WrapMode.Loop, 1).averageSpeed = new Vector3(0, 0, 4 + 4 * speed);
			Clip(anim, "Jump pre", 0.3f, WrapMode.ClampForever, 2);
			Clip(anim, "Defend", 0.5f, WrapMode.ClampForever, 2);
			Clip(anim, "gethit", 0.5f, WrapMode.Once, 3);
			string[] attacks = { "attack1", "attack2", "attack3" };
			foreach (string attack in attacks)
				Clip(anim, attack, 0.6f, WrapMode.Once, 2);
			AnimationProperties properties = model.AddComponent<AnimationProperties>();
			properties._anim = anim;
			properties.propertyList = AnimationEntry.GetList(properties);
			// The sword swings open the combo window in their second half.
			foreach (AnimationEntry entry in properties.propertyList.Where(e => attacks.Contains(e.name)))
				foreach (var (time, name) in new[] { (0.5f, "OpenComboWindow"), (0.95f, "CloseComboWindow") })
					entry.events.Add(new AnimationEntry.EventTrigger { normalizedTime = time, name = "Forward", stringParameter = name });
			model.AddComponent<CharacterAnimationSets>().animations = new CharacterAnimationSets.AnimationEntry[0];
			model.AddComponent<RMCComputer>();

			PlayerTargeting targeting = root.AddComponent<PlayerTargeting>();
			targeting.obstacleLayers = 1 << Ranged.WallLayer; // walls: the ground would cut every sight line, drawn from feet to feet
			var sword = Child(root, "Sword").AddComponent<SwordDescription>();
			sword.weaponIdentifier = "_sword";
			sword.targeting = targeting;
			sword.targetingPreset = new TargetingPreset(0, 3, 0.5f);
			sword.selectedParentNode = "weapon_right";
			sword.deselectedParentNode = "back";
			sword.root = Child(sword.gameObject, "Sword Model").transform;
			sword.attacks = new[] { new AttackDescription { button = "Fire1", animations = attacks } };
			Weapon blade = sword.root.gameObject.AddComponent<Weapon>();
			blade.owner = root;
			blade.damage = 40;
			blade.damageType = DamageType.melee;
			AttackCollider(sword.root.gameObject, blade, events, anim, attacks);
			CharacterCombatController combat = root.AddComponent<CharacterCombatController>();
			combat.combatant = combatant;
			combat.meleeTargeting = targeting;
			combat.weapons = new WeaponDescription[] { sword };
			CharacterCombatInput combatInput = root.AddComponent<CharacterCombatInput>();
			combatInput.combat = combat;
			combatInput.movementRMC = movement;
			combatInput.characterInput = input;
			Ranged.Arm(root);
			Effects.Hero(root);
			root.AddComponent<CharacterHitResponse>().hitAnimations = new[] { "gethit" };
			root.AddComponent<CharacterKnockBack>();
			Find<AnimationEventsDistributor>(root).Add("OpenComboWindow", root);
			Find<AnimationEventsDistributor>(root).Add("CloseComboWindow", root);

			// The body's hit zone; a block turns away what comes from the front.
			GameObject body = Child(root, "Body");
			CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0, 1, 0);
			capsule.height = 2;
			capsule.radius = 0.5f;
			CombatDamageCollider hitZone = body.AddComponent<CombatDamageCollider>();
			hitZone.characterEvents = events;
			BlockingDamageModifier block = body.AddComponent<BlockingDamageModifier>();
			block.combatController = combat;
			block.multipliers = new[] { new DamageMultiplier { damageType = DamageType.melee, multiplier = 0 } };
			hitZone.modifiers = new DamageModifier[] { block };

			// The slots round the hero where the melee enemies take turns.
			AttackerMeleePositioning slots = Child(root, "Melee Positions").AddComponent<AttackerMeleePositioning>();
			slots.navigationEntity = root.GetComponent<NavigationEntity>();
			slots.characterEvents = events;
			slots.faction = CombatFaction.goodGuys;
			LevelHud.Hero(root, anim, events);
			return root;
		}

		/// <summary>A hero's character parts on his root: the character, limbs, events, status, combatant and navigation entity.</summary>
		public static Combatant PlayerCharacter(GameObject root, CombatFaction faction)
		{
			root.AddComponent<Character>().debugLevel = Character.DebugLevel.ERRORS;
			root.AddComponent<LimbLookup>();
			CharacterEvents events = root.AddComponent<CharacterEvents>();
			root.AddComponent<CharacterStatus>().characterEvents = events;
			Combatant combatant = root.AddComponent<Combatant>();
			combatant.faction = faction;
			combatant.combatantType = CombatantType.Player;
			combatant.characterEvents = events;
			root.AddComponent<NavigationEntity>();
			return combatant;
		}

		public static T Find<T>(GameObject root) where T : Component
		{
			return root.GetComponentsInChildren<T>(true)[0];
		}

		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name) { layer = parent.layer };
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		/// <summary>
		/// A weapon's attack collider, switched on and off by the attack clips' events (SetLethal at 30%, SetUnlethal at
		/// 70%) through the animated object's event distributor.
		/// </summary>
		public static void AttackCollider(GameObject weapon, Weapon damage, CharacterEvents events, Animation anim, string[] clips)
		{
			var body = weapon.AddComponent<Rigidbody>();
			body.isKinematic = true;
			SphereColliderAdder adder = weapon.AddComponent<SphereColliderAdder>();
			adder.isTrigger = true;
			// The blow reaches 3.1 m to a body 0.5 m round: past the sword's aim (3 m) and the melee AI's striking range
			// (AI_B_Melee_AttackTarget_Makhai.maxRange, 3 m).
			adder.center = new Vector3(0, 1, 1.5f);
			adder.radius = 1.1f;
			CombatAttackCollider attack = weapon.AddComponent<CombatAttackCollider>();
			attack.weapon = damage;
			attack.characterEvents = events;
			AnimationEventsDistributor distributor = anim.GetComponent<AnimationEventsDistributor>() ?? anim.gameObject.AddComponent<AnimationEventsDistributor>();
			foreach (string clip in clips)
				Events(anim, distributor, weapon, clip, (0.3f, "SetLethal"), (0.7f, "SetUnlethal"));
		}

		/// <summary>Clip events at normalized times, forwarded by the model's distributor to the receiver.</summary>
		public static void Events(Animation anim, AnimationEventsDistributor distributor, GameObject receiver, string clip, params (float at, string name)[] events)
		{
			AnimationClip c = anim.GetClip(clip);
			foreach (var (at, name) in events)
			{
				distributor.Add(name, receiver);
				c.AddEvent(new AnimationEvent { time = at * c.length, functionName = "Forward", stringParameter = name });
			}
		}

		/// <summary>A placeholder clip of that length on its layer.</summary>
		public static AnimationClip Clip(Animation anim, string name, float length, WrapMode wrap, int layer)
		{
			var clip = new AnimationClip { name = name, length = length, wrapMode = wrap };
			anim.AddClip(clip, name);
			anim[name].layer = layer;
			return clip;
		}

		/// <summary>For `screen` in a level: the main camera, then each combatant with its place, ground, animation and health.</summary>
		public static IEnumerable<string> Describe()
		{
			Camera main = Camera.main;
			if (main != null)
				yield return "main camera at " + V(main.transform.position) + " looking " + V(main.transform.forward);
			foreach (string line in Ranged.Describe())
				yield return line;
			foreach (Combatant c in Object.FindObjectsOfType<Combatant>().OrderBy(c => c.name))
			{
				Character character = c.GetComponent<Character>();
				string grounded = character != null && character.ground != null ? (character.ground.isGrounded ? "grounded" : "in the air") : "";
				Animation anim = c.GetComponentInChildren<Animation>();
				AnimationState playing = anim == null ? null : anim.Cast<AnimationState>().Where(s => s.enabled && s.weight > 0).OrderByDescending(s => s.layer).ThenByDescending(s => s.weight).FirstOrDefault();
				yield return "combatant '" + c.name + "' at " + V(c.position) + " " + grounded + ", playing '" + (playing == null ? "" : playing.name) + "', health " + c.health.ToString(CultureInfo.InvariantCulture);
			}
			foreach (string line in Chimeras.Describe().Concat(LevelHud.Describe()).Concat(Effects.Describe()))
				yield return line;
		}

		internal static string V(Vector3 v)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
		}
	}
}
