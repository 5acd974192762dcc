using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The level's ranged part: the heroes' bow, power arrow and throwing knives with their ammo, the targeting displays,
	/// a breakable urn that drops ammo, health and mana pickups, orbs from killed enemies, the special-move camera, the
	/// developer cheats and the HUD's weapon slots and ammo counts.
	/// </summary>
	public static class Ranged
	{
		/// <summary>
		/// Where the urn stands, in the reach of the hero's sword at his start but beside his way ahead, where it drops
		/// its pickups; the health and mana pickups lie to his left and right.
		/// </summary>
		public static readonly Vector3 UrnPoint = new Vector3(0.9f, 0, -4.6f), HealthPoint = new Vector3(-3, 0, -5), ManaPoint = new Vector3(3, 0, -5);

		/// <summary>What each weapon slot holds, from slot 1 (the sword, Select1) to slot 4 (the knives, Select4).</summary>
		public static readonly string[] Slots = { "sword", "bow", "power arrow", "throwing knives" };

		/// <summary>The layer of walls, which block the hero's sight of his targets and stop projectiles.</summary>
		public const int WallLayer = 14;

		public static void Build()
		{
			var wall = new GameObject("Back Wall") { layer = WallLayer };
			wall.transform.position = new Vector3(0, 1, 15);
			wall.AddComponent<BoxCollider>().size = new Vector3(28, 4, 1);
			GameObject.FindWithTag("CameraSystem").AddComponent<SpecialMoveCam>().surfaceLayers = 1 << Level.GroundLayer;
			Add<Cheats>("Cheats");

			GameObject urn = new GameObject("Urn");
			urn.transform.position = UrnPoint;
			BoxCollider box = urn.AddComponent<BoxCollider>();
			box.size = new Vector3(0.8f, 1, 0.8f);
			box.center = new Vector3(0, 0.5f, 0);
			urn.AddComponent<MeshRenderer>().material = Look("urn");
			Destructable destructable = urn.AddComponent<Destructable>();
			destructable.effectPos = Level.Child(urn, "Drop Point").transform;
			destructable.effectPos.localPosition = new Vector3(-0.6f, 0, 0);
			destructable.breakEffect = Shards();
			PickupManager pickups = Add<PickupManager>("PickupManager", "PickupManager");
			pickups.destructables = new List<DestructableToPickups> { new DestructableToPickups { destructable = destructable, pickupToSpawn = Pickup<AmmoPickup>("Ammo Pickup") } };
			Object.Instantiate(Pickup<HealthPickup>("Health Pickup"), HealthPoint, Quaternion.identity);
			Object.Instantiate(Pickup<ManaPickup>("Mana Pickup"), ManaPoint, Quaternion.identity);

			OrbSpawnManager orbs = Add<OrbSpawnManager>("OrbSpawnManager");
			orbs.orbs = new List<OrbSpawnManager.SpawnSet>
			{
				new OrbSpawnManager.SpawnSet { pickup = Orb<ManaPickup>("Mana Orb"), standardPickupMin = 1, standardPickupMax = 3, lowHealthPickupMin = 1, lowHealthPickupMax = 2 },
				new OrbSpawnManager.SpawnSet { pickup = Orb<HealthPickup>("Health Orb"), standardPickupMin = 0, standardPickupMax = 2, lowHealthPickupMin = 2, lowHealthPickupMax = 4 }
			};
			WeaponSlots();
		}

		/// <summary>The weapon slots along the bottom of the screen, the ammo counts beside them and the crosshair's sizes.</summary>
		static void WeaponSlots()
		{
			Master2D master = GameObject.FindWithTag("Master2D").GetComponent<Master2D>();
			GameObject hud = GameObject.FindWithTag("HUD");
			var font = new Font("Arial");
			for (int i = 1; i <= Slots.Length; i++)
			{
				float x = 20 + 90 * (i - 1);
				Element(master, "SLOT" + i, x, 516, 64, 64);
				Element(master, "SLOT" + i + "_WEAPON", x + 8, 524, 48, 48);
				Element(master, "SLOT" + i + "_KEY", x, 500, 16, 16);
				Element(master, "SLOT" + i + "_AMMO", x + 40, 500, 32, 16).columns = 2;
				Element(master, "SLOT" + i + "_COST", x + 40, 500, 32, 16);
				Element(master, "SLOT" + i + "_TEXT", x + 64, 556, 24, 16);
				HUDWeaponIcon slot = Hud<HUDWeaponIcon>("Weapon Slot " + i, hud);
				slot.layer = "level";
				slot.weapon_Identifier = i;
				slot.hudIcon = new HudIcon { element_Background = "SLOT" + i, element_Weapon = "SLOT" + i + "_WEAPON", element_Number = "SLOT" + i + "_KEY", element_Ammo = "SLOT" + i + "_AMMO", element_AmmoRequirement = "SLOT" + i + "_COST", element_Text = "SLOT" + i + "_TEXT" };
				slot.hudNumbers = new HudNumbers { hideAcces = true };
				slot.hudText = new HudText { font = font, startText = "", maxLines = 1 };
			}
			AmmoType[] counted = { AmmoType.Arrows, AmmoType.Knives };
			for (int i = 0; i < counted.Length; i++)
			{
				Element(master, counted[i].ToString().ToUpperInvariant(), 400, 500 + 40 * i, 48, 32).columns = 2;
				AmmoNumber count = Hud<AmmoNumber>(counted[i] + " Count", hud);
				count.layer = "level";
				count.element2D = counted[i].ToString().ToUpperInvariant();
				count.ammoType = counted[i];
				count.fontSheet = Art("digits", 256, 256);
				count.hideAccces = true;
			}
			Element(master, "CROSSHAIR_ARROW", 0, 0, 24, 24);
			Element(master, "CROSSHAIR_MINDIST", 0, 0, 48, 48);
			Element(master, "CROSSHAIR_MAXDIST", 0, 0, 160, 160);
		}

		/// <summary>
		/// A hero's ranged weapons, ammo and targeting displays, called from Level.Hero once the sword is set: clips whose
		/// events prepare and release arrows, acquire the power arrow's targets and throw knives, forwarded by the model's
		/// event distributor; the power arrow's camera and glow on the model.
		/// </summary>
		public static void Arm(GameObject root)
		{
			Animation anim = Level.Find<Animation>(root);
			GameObject model = anim.gameObject;
			CharacterCombatController combat = root.GetComponent<CharacterCombatController>();
			PlayerTargeting targeting = root.GetComponent<PlayerTargeting>();
			Level.Child(model, "bow_hand").transform.localPosition = new Vector3(0.3f, 1.4f, 0.4f);

			AmmoStorage ammo = root.AddComponent<AmmoStorage>();
			ammo.startingAmmo = new[] { Ammo(AmmoType.Mana, 100, 50), Ammo(AmmoType.Arrows, 20, 10), Ammo(AmmoType.Knives, 10, 0) };
			PlayerTargetingCrosshairDisplay crosshair = root.AddComponent<PlayerTargetingCrosshairDisplay>();
			crosshair.targeting = targeting;
			crosshair.crosshairPrefab = Crosshair();
			PlayerTargetingGlowDisplay glow = root.AddComponent<PlayerTargetingGlowDisplay>();
			glow.targeting = targeting;
			glow.startEnabled = true;
			glow.targetMaterials = new[] { Look("target glow") };
			root.AddComponent<TargetLog>().targeting = targeting;

			WeaponDescription sword = combat.weapons[0];
			BowDescription bow = Weapon<BowDescription>(root, "Bow", 2, 1, AmmoType.Arrows, 1, Projectile<Projectile>("Arrow", 40, 30));
			bow.numberOfProjectiles = 1;
			SpecialBowDescription power = Weapon<SpecialBowDescription>(root, "Power Arrow", 3, 2, AmmoType.Mana, 25, Projectile<Projectile>("Power Arrow", 100, 60));
			power.owner = root.GetComponent<Combatant>();
			power.numberOfProjectiles = 3;
			power.attackRadius = 15;
			power.specialPlayer = power.gameObject.AddComponent<AudioPlayer>();
			ThrowingKnivesDescription knives = Weapon<ThrowingKnivesDescription>(root, "Throwing Knives", 4, 3, AmmoType.Knives, 1, Projectile<GuidedProjectile>("Knife", 25, 20));
			WeaponDescription[] ranged = { bow, power, knives };
			foreach (ProjectileWeaponDescription weapon in ranged)
			{
				weapon.targeting = targeting;
				weapon.targetingDisplay = crosshair;
				weapon.ammoStorage = ammo;
				weapon.selectOnEmpty = sword;
			}
			combat.weapons = combat.weapons.Concat(ranged).ToArray();

			// The power arrow's camera and glow, on the model that plays its clip; then the shots, each a clip with its
			// events at normalized times.
			PowerArrow camera = model.AddComponent<PowerArrow>();
			camera.arrowCamPos = new List<PowerArrow.CamSettings> { new PowerArrow.CamSettings { cameraNormal = new Vector3(1, 0.5f, -1), cameraDistance = 6 } };
			camera.glow = Level.Child(model, "Glow");
			camera.glow.transform.localPosition = new Vector3(0.3f, 1.4f, 0.4f);
			camera.glow.AddComponent<MeshRenderer>().material = Look("power glow");
			camera.glow.renderer.material.SetColor("_TintColor", Color.white);
			camera.glow.renderer.enabled = false;
			AnimationEventsDistributor distributor = model.GetComponent<AnimationEventsDistributor>();
			Shot(anim, distributor, bow, "Bow-Shoot", 0.8f, (0.1f, "PrepareArrow"), (0.6f, "ReleaseArrow"));
			Shot(anim, distributor, power, "Bow-Special", 1.5f, (0.05f, "DoArrowCam"), (0.1f, "AcquireTargets"), (0.2f, "DoGlow"), (0.6f, "ReleaseArrowSpecial"), (0.95f, "EndArrowCam"));
			Shot(anim, distributor, knives, "Knife-Throw", 0.5f, (0.4f, "ThrowKnife"));
			AnimationProperties properties = model.GetComponent<AnimationProperties>();
			properties.propertyList = AnimationEntry.GetList(properties, properties.propertyList);

			// The sword breaks props; the HUD's slots read the weapons from here.
			sword.root.gameObject.AddComponent<CombatBreakableCollider>();
			root.AddComponent<WeaponDisplayInfo>().weapons = combat.weapons.Select((w, i) => new WeaponInfo
			{
				weapon = w, weaponIndex = i + 1, selectedTexture = Art("slot selected", 64, 64), deselectedTexture = Art("slot", 64, 64),
				numberTexture = Art("key " + (i + 1), 16, 16), weaponTexture = Art(Slots[i], 48, 48), numberSheet = Art("digits", 256, 256),
				ammoTexture = Art("mana level", 32, 16), ammoUsageTexture = Art("mana cost", 32, 16), maskTexture = Art("bar mask", 32, 16)
			}).ToArray();
		}

		/// <summary>A ranged weapon child of the hero with its model, its slot's selection button, the XP level it needs and its cost.</summary>
		static T Weapon<T>(GameObject root, string name, int slot, int level, AmmoType type, int cost, GameObject projectile) where T : ProjectileWeaponDescription
		{
			T weapon = Level.Child(root, name).AddComponent<T>();
			weapon.weaponIdentifier = "_" + name.ToLowerInvariant().Replace(' ', '_');
			weapon.requiredXPLevel = level;
			weapon.selectionButton = "Select" + slot;
			weapon.selectedParentNode = "weapon_right";
			weapon.deselectedParentNode = "back";
			weapon.root = Level.Child(weapon.gameObject, name + " Model").transform;
			weapon.targetingPreset = new TargetingPreset(0, 20, 0);
			weapon.spawnLimbName = "bow_hand";
			weapon.projectilePrefab = projectile;
			weapon.ammoType = type;
			weapon.costPerAttack = cost;
			return weapon;
		}

		/// <summary>The power arrow's camera and glow events, which the model's PowerArrow receives itself.</summary>
		static readonly string[] OnModel = { "DoArrowCam", "DoGlow", "EndArrowCam" };

		/// <summary>An attack clip on the attack layer, its events forwarded to the weapon unless the model handles them.</summary>
		static void Shot(Animation anim, AnimationEventsDistributor distributor, WeaponDescription weapon, string clip, float length, params (float time, string name)[] events)
		{
			AnimationClip c = Level.Clip(anim, clip, length, WrapMode.Once, 2);
			weapon.attacks = new[] { new AttackDescription { button = "Fire1", animations = new[] { clip } } };
			foreach (var (time, name) in events)
			{
				bool forward = !OnModel.Contains(name);
				if (forward)
					distributor.Add(name, weapon.gameObject);
				c.AddEvent(new AnimationEvent { time = time * length, functionName = forward ? "Forward" : name, stringParameter = forward ? name : null });
			}
		}

		static AmmoStorage.AmmoSet Ammo(AmmoType type, int max, int start)
		{
			return new AmmoStorage.AmmoSet { type = type, unlimited = false, maxAmmo = max, startingAmmo = start };
		}

		/// <summary>A projectile prefab: it hits enemies and stops at the ground, with a trail switched on at launch.</summary>
		static GameObject Projectile<T>(string name, float damage, float speed) where T : Projectile
		{
			var go = new GameObject(name);
			EngineHost.Prefab(go);
			go.AddComponent<MeshRenderer>().material = Look(name.ToLowerInvariant());
			T projectile = go.AddComponent<T>();
			projectile.damage = damage;
			projectile.damageType = DamageType.ballistic;
			projectile.speed = speed;
			projectile.linecastMask = (1 << Enemies.EnemyLayer) | (1 << Level.GroundLayer) | (1 << WallLayer);
			ParticleControl trail = go.AddComponent<ParticleControl>();
			trail.emitters = new[] { Level.Child(go, "Trail").AddComponent<ParticleEmitter>() };
			projectile.effects = new EffectController[] { trail };
			return go;
		}

		/// <summary>A pickup prefab lying on the ground; its trigger wakes after half a second, clear of the sword that broke its urn.</summary>
		static GameObject Pickup<T>(string name, bool wait = true) where T : TriggerAction
		{
			var go = new GameObject(name);
			EngineHost.Prefab(go);
			go.AddComponent<MeshRenderer>().material = Look(name.ToLowerInvariant());
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.center = new Vector3(0, 0.5f, 0);
			sphere.radius = 0.5f;
			T pickup = go.AddComponent<T>();
			if (pickup is AmmoPickup ammo)
				ammo.giveAmmo = new[] { new AmmoPickup.AmmoAmout { ammoType = AmmoType.Arrows, amount = 5 }, new AmmoPickup.AmmoAmout { ammoType = AmmoType.Knives, amount = 5 } };
			else if (pickup is HealthPickup health)
				health.addHealth = 30;
			else
				((ManaPickup)(object)pickup).addMana = 25;
			if (wait)
			{
				WaitAndActivateCollider delay = go.AddComponent<WaitAndActivateCollider>();
				delay.col = sphere;
				delay.waitTime = 0.5f;
			}
			return go;
		}

		/// <summary>An orb prefab: it bursts from the body and waits; near the hero its magnet pulls it to him, where it refills.</summary>
		static GameObject Orb<T>(string name) where T : TriggerAction
		{
			GameObject go = Pickup<T>(name, false);
			OrbMove orb = go.AddComponent<OrbMove>();
			orb.orb = go.GetComponent<Renderer>();
			orb.moveDur = 0.5f;
			orb.existTime = 6;
			WeaponTrailRenderer trail = go.AddComponent<WeaponTrailRenderer>();
			trail.material = Look("orb trail");
			trail.pointA = Level.Child(go, "Trail A").transform;
			trail.pointB = Level.Child(go, "Trail B").transform;
			Level.Child(go, "Sparks").AddComponent<ParticleEmitter>();
			GameObject magnet = Level.Child(go, "Magnet");
			SphereCollider reach = magnet.AddComponent<SphereCollider>();
			reach.isTrigger = true;
			reach.radius = 6;
			triggerOrbMove pull = magnet.AddComponent<triggerOrbMove>();
			pull.moveScript = orb;
			pull.triggerOnce = true;
			return go;
		}

		/// <summary>The urn's shards: a burst of particles that stops emitting after half a second.</summary>
		static GameObject Shards()
		{
			var go = new GameObject("Urn Shards");
			EngineHost.Prefab(go);
			go.AddComponent<ParticleEmitter>();
			go.AddComponent<WaitAndStopEmit>().autoStop = true;
			return go;
		}

		/// <summary>The crosshair: four arrows on the HUD that close in on the target while they turn.</summary>
		static GameObject Crosshair()
		{
			var go = new GameObject("Crosshair") { layer = HudLayer };
			EngineHost.Prefab(go);
			Crosshair crosshair = go.AddComponent<Crosshair>();
			crosshair.effectDuration = 0.5f;
			for (int i = 0; i < 4; i++)
			{
				CrosshairArrow arrow = Level.Child(go, "Crosshair Arrow").AddComponent<CrosshairArrow>();
				arrow.crosshair = crosshair;
				arrow.startRotation = 90 * i;
				arrow._texture = Art("crosshair arrow", 24, 24);
			}
			return go;
		}

		/// <summary>For `screen`: the hero's target, then each weapon slot as the HUD shows it, then the ammo counts.</summary>
		public static IEnumerable<string> Describe()
		{
			PlayerTargeting targeting = Object.FindObjectOfType<PlayerTargeting>();
			WeaponDisplayInfo display = targeting == null ? null : targeting.GetComponent<WeaponDisplayInfo>();
			if (display == null)
				yield break;
			yield return "target " + (targeting.currentTarget == null ? "none" : "'" + targeting.currentTarget.name + "'");
			foreach (HUDWeaponIcon slot in Object.FindObjectsOfType<HUDWeaponIcon>().OrderBy(s => s.weapon_Identifier))
			{
				WeaponInfo info = display.weapons[slot.weapon_Identifier - 1];
				HUDNumber shown = slot.GetComponent<HUDNumber>();
				string state = !info.weapon.availableForLevel ? "locked" : info.isSelected ? "selected" : "ready";
				string ammo = !info.usesAmmo ? "" : shown != null ? ", ammo " + shown.number : ", mana " + info.currentAmmo + "/" + info.maxAmmo + " (" + info.ammoCost + " a shot)";
				yield return "slot " + slot.weapon_Identifier + " '" + Slots[slot.weapon_Identifier - 1] + "' (" + info.weapon.selectionButton + "): " + state + ammo;
			}
			foreach (AmmoNumber count in Object.FindObjectsOfType<AmmoNumber>())
				yield return count.ammoType + " count " + count.number;
		}

		/// <summary>A placeholder material showing a blank texture named after what it stands for.</summary>
		static Material Look(string name)
		{
			return new Material(Shader.Find("Diffuse")) { name = name, mainTexture = Art(name, 16, 16) };
		}
	}

	/// <summary>Prints the hero's target changes, as the host prints the game's events.</summary>
	public class TargetLog : MonoBehaviour
	{
		public PlayerTargeting targeting;

		void Start()
		{
			targeting.onTargetChanged.Subscribe(c => Debug.Log("[target] " + (c == null ? "none" : c.name)));
		}
	}
}
