using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The level's feedback and dressing: blood, hit flashes, the sword's impact effect and trail,
	/// burning, the barrier's debris and the flying chimera's ragdoll; the heroes' specials (Perseus' lightning rod,
	/// Andromeda's earthquake); music, ambience, character and button sounds; the main camera's image effects behind the
	/// support check; managed lights and the burning tent; the animation debugger and the debug enabler.
	/// </summary>
	public static class Effects
	{
		/// <summary>The footstep surfaces: the ground, and the stone path ahead of the hero's start (z -4 to 0).</summary>
		public const string Terrain = "Terrain", Stone = "Stone";

		/// <summary>The earthquake's layer, which meets only the enemies (not the level's trigger zones).</summary>
		public const int QuakeLayer = 15;

		/// <summary>The level's part, built last so it finds what the other parts made.</summary>
		public static void Build()
		{
			Music("level theme");
			AudioPlayer ambience = Add<AudioPlayer>("Ambience");
			ambience.source.loop = true;
			PlayAmbientSound wind = ambience.gameObject.AddComponent<PlayAmbientSound>();
			wind.audioPlayer = ambience;
			wind.audioAsset = Sound("wind", 20);
			ButtonSounds();
			foreach (FireTarget target in Object.FindObjectsOfType<FireTarget>())
			{
				Tent crackle = target.gameObject.AddComponent<Tent>();
				crackle.characterEvents = target.GetComponent<CharacterEvents>();
				crackle.fireCracklePlayer = target.gameObject.AddComponent<AudioPlayer>();
				crackle.fireCrackleSound = Sound("fire crackle", 2);
			}

			// The surfaces the footsteps tell apart, lit by the sun through the ground's shader.
			GameObject ground = GameObject.Find("Ground");
			ground.tag = Terrain;
			ground.AddComponent<MeshRenderer>().sharedMaterial = Look("ground");
			var path = new GameObject("Stone Path") { tag = Stone, layer = Level.GroundLayer };
			BoxCollider slab = path.AddComponent<BoxCollider>();
			slab.center = new Vector3(0, -0.48f, -2);
			slab.size = new Vector3(3, 1, 4);
			Light sun = Add<Light>("Sun");
			sun.type = LightType.Directional;
			sun.transform.rotation = Quaternion.Euler(50, -30, 0);
			sun.gameObject.AddComponent<AmbientAdjustment>().ambientVal = new Color(0.35f, 0.3f, 0.3f, 1);
			ground.AddComponent<SetShaderLighting>().myLight = sun;
			MeshRenderer dome = Add<MeshRenderer>("Sky Dome");
			dome.sharedMaterial = Look("sky");
			dome.gameObject.AddComponent<SkyDomeToCamera>();

			// Lights far ahead that the manager shows as the camera comes within 20 m, and a tent burning out.
			Add<LightManager>("LightManager", "LightManager");
			Torch("Torch West", new Vector3(-5, 2, 8), 20);
			Torch("Torch East", new Vector3(5, 2, 8), 20);
			BurningTent tent = Add<BurningTent>("Burning Tent");
			tent.transform.position = new Vector3(-9, 0, -4);
			tent.fireFx = Level.Child(tent.gameObject, "Fire");
			tent.fireFx.AddComponent<ParticleEmitter>();
			Level.Child(tent.fireFx, "Sparks").AddComponent<ParticleEmitter>();
			tent.smoulderFx = Level.Child(tent.gameObject, "Smoulder");
			tent.smoulderFx.AddComponent<ParticleEmitter>();
			tent.fireLight = Torch("Tent Fire Light", tent.transform.position + Vector3.up, 30);
			tent.burnTime = 20;

			ImageEffects(GameObject.FindWithTag("MainCamera").GetComponent<Camera>());

			// The barrier's rubble flies apart when it breaks (phases only).
			WaveBarrier barrier = Object.FindObjectOfType<WaveBarrier>();
			if (barrier != null)
				barrier.blockades[0].breakEffect = Debris();
		}

		/// <summary>The menu's part: its music and the buttons' sounds.</summary>
		public static void Menu()
		{
			Music("menu theme");
			ButtonSounds();
		}

		/// <summary>
		/// The main camera's vignetting (the pause's, invisible until it fades in) and refraction of the normals that a
		/// camera below it renders; both off where the support check fails: on the web player, unless in full screen.
		/// </summary>
		static void ImageEffects(Camera main)
		{
			MappedVignetting vignette = main.GetComponent<MappedVignetting>();
			vignette.effectStrength = 0;
			vignette.vignettingTexture = Art("vignette", 256, 256);
			Camera normals = Level.Child(main.gameObject, "Normals Camera").AddComponent<Camera>();
			normals.enabled = false;
			normals.targetTexture = new RenderTexture(480, 300, 16) { name = "scene normals" };
			normals.gameObject.AddComponent<NormalCameraPreRenderPass>().writeNormalsCullingMask = (1 << Level.PlayerLayer) | (1 << Enemies.EnemyLayer);
			PostRefract refract = main.gameObject.AddComponent<PostRefract>();
			refract.shader = Shader.Find("Hidden/Post Refract");
			refract.sceneBump = normals.targetTexture;
			SupportImageEffects support = main.gameObject.AddComponent<SupportImageEffects>();
			support.unsupportedEffects = new MonoBehaviour[] { vignette, refract };
			support.unsupportedPlatforms = new[] { RuntimePlatform.WindowsWebPlayer, RuntimePlatform.OSXWebPlayer };
		}

		static ManagedLight Torch(string name, Vector3 at, float cullDistance)
		{
			Light light = Add<Light>(name);
			light.transform.position = at;
			light.enabled = false;
			light.intensity = 0;
			ManagedLight managed = light.gameObject.AddComponent<ManagedLight>();
			managed.cullDistance = cullDistance;
			return managed;
		}

		/// <summary>A hero's part, from Level.Hero once his weapons are armed.</summary>
		public static void Hero(GameObject root)
		{
			Animation anim = Level.Find<Animation>(root);
			GameObject model = anim.gameObject;
			AnimationEventsDistributor distributor = model.GetComponent<AnimationEventsDistributor>();
			CharacterEvents events = root.GetComponent<CharacterEvents>();
			CharacterCombatController combat = root.GetComponent<CharacterCombatController>();
			string[] attacks = { "attack1", "attack2", "attack3" };
			string hero = root.name.ToLowerInvariant();

			// Steps by surface while running, the voice's grunts and hurt cries, the impacts, the sword's swoosh.
			CharacterFootstepSounds steps = root.AddComponent<CharacterFootstepSounds>();
			steps.audioPlayer = Level.Child(root, "Feet").AddComponent<AudioPlayer>();
			steps.footstepSoundSets = new List<CharacterFootstepSoundSet>
			{
				new CharacterFootstepSoundSet { surfaceTag = Terrain, footstepSounds = { Sound("step on grass", 0.3f), Sound("step on grass 2", 0.3f) } },
				new CharacterFootstepSoundSet { surfaceTag = Stone, footstepSounds = { Sound("step on stone", 0.3f) } }
			};
			Level.Events(anim, distributor, root, "Running", (0.25f, "PlayFootStep"), (0.75f, "PlayFootStep"));
			GameObject voice = Voice(root, hero, events);
			CharacterWeaponSounds swoosh = Level.Child(root, "Weapon Sounds").AddComponent<CharacterWeaponSounds>();
			swoosh.audioPlayer = swoosh.gameObject.AddComponent<AudioPlayer>();
			swoosh.swooshSounds = new List<AudioAsset> { Sound("sword swoosh", 0.4f) };
			foreach (string attack in attacks)
			{
				Level.Events(anim, distributor, voice, attack, (0.2f, "PlayAttackSound"));
				Level.Events(anim, distributor, swoosh.gameObject, attack, (0.3f, "PlayWeaponSwoosh"));
			}
			Level.Events(anim, distributor, voice, "gethit", (0.05f, "PlayHurtSound"));
			root.GetComponent<CharacterCombatInput>().cantSelectSound = Sound("cannot select", 0.3f);
			foreach (WeaponDescription weapon in combat.weapons)
				weapon.selectionSound = Sound("select" + weapon.weaponIdentifier.Replace('_', ' '), 0.3f);

			// Blood at the hit point and the trail behind the blade, from the sword's swings.
			Transform sword = combat.weapons[0].root;
			GameObject blade = Level.Child(sword.gameObject, "Blade");
			blade.transform.localPosition = new Vector3(0, 1.1f, 0.2f);
			GameObject tip = Level.Child(blade, "Blade Tip");
			tip.transform.localPosition = new Vector3(0, 0, 1.2f);
			ImpactEffectBlood impact = blade.AddComponent<ImpactEffectBlood>();
			impact.weaponHitLayer = 1 << Enemies.EnemyLayer;
			impact.swordLength = 2;
			impact.blood = Effect("Blood Burst", "blood");
			impact.bloodPos = tip.transform;
			impact.splats = new List<GameObject> { Effect("Blood Splat", "blood splat") };
			impact.groundLayer = 1 << Level.GroundLayer;
			impact.bloodDistance = 30;
			WeaponTrailRenderer trail = sword.gameObject.AddComponent<WeaponTrailRenderer>();
			trail.on = false;
			trail.pointA = blade.transform;
			trail.pointB = tip.transform;
			trail.material = Look("sword trail");
			trail.fadeTime = 0.3f;
			foreach (string attack in attacks)
			{
				Level.Events(anim, distributor, blade, attack, (0.5f, "SpawnEffect"));
				Level.Events(anim, distributor, sword.gameObject, attack, (0.3f, "StartAttack"), (0.7f, "StopAttack"));
			}

			Blood(root, events);
			Level.Child(root, "Shadow").AddComponent<PlaneShadowProjector>();
			GameObject flames = Level.Child(root, "Flames");
			flames.transform.localPosition = Vector3.up;
			flames.AddComponent<ParticleEmitter>().emit = false;
			WaitAndStopEmitRelative stopper = flames.AddComponent<WaitAndStopEmitRelative>();
			stopper.emitRelative = flames.AddComponent<EmitRelativeToVelocity>();
			stopper.emitRelative.enabled = false;
			CharacterOnFire onFire = root.AddComponent<CharacterOnFire>();
			onFire.characterEvents = events;
			onFire.emitterStoppers = new List<WaitAndStopEmit> { stopper };

			// The special on Fire2, cast from a prop in his hand: Perseus calls down the lightning rod, Andromeda the earthquake.
			SpecialAttackLauncher special = Level.Child(root, "Special").AddComponent<SpecialAttackLauncher>();
			special.weaponIdentifier = "_special";
			special.selectionButton = "";
			special.selectedParentNode = "weapon_right";
			special.deselectedParentNode = "back";
			special.root = Level.Child(special.gameObject, "Special Prop").transform;
			special.root.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Look("special prop");
			special.cooldown = 4;
			special.specialPrefab = root.name == CharacterId.Perseus.ToString() ? LightningRod() : EarthQuake();
			special.attacks = new[] { new AttackDescription { button = "Fire2", animations = new[] { "Special-Cast" }, instantSwitch = true } };
			Level.Clip(anim, "Special-Cast", 1, WrapMode.Once, 2);
			Level.Events(anim, distributor, special.gameObject, "Special-Cast", (0.5f, "LaunchSpecial"));
			combat.weapons = combat.weapons.Concat(new WeaponDescription[] { special }).ToArray();
			AnimationProperties properties = model.GetComponent<AnimationProperties>();
			properties.propertyList = AnimationEntry.GetList(properties, properties.propertyList);

			// In the editor: the playing states over the screen, and the projectiles' debug messages.
			root.AddComponent<AnimationDebugger>().monitorAllAnimations = true;
			foreach (ProjectileWeaponDescription ranged in combat.weapons.OfType<ProjectileWeaponDescription>())
				ranged.projectilePrefab.AddComponent<DebugEnabler>().enableDebug = true;
		}

		/// <summary>
		/// An enemy's part, from Enemies.Enemy and Chimeras.FlyingChimera: a lightning conductor on its chest, blood and a
		/// hit flash when hurt; the melee enemies' voice, and the Cyclops brings in the battle theme; a flying chimera
		/// killed falls out of the sky as its ragdoll.
		/// </summary>
		public static void Enemy(GameObject root)
		{
			CharacterEvents events = root.GetComponent<CharacterEvents>();
			GameObject model = root.transform.Find("Model").gameObject;
			GameObject chest = Level.Child(model, "chest");
			chest.transform.localPosition = new Vector3(0, 1.3f, 0);
			GameObject conductor = Level.Child(root, "Lightning Conductor");
			conductor.AddComponent<FollowBone>().bone = chest.transform;
			CleanUpAfterDeath cleanUp = root.GetComponent<CleanUpAfterDeath>();
			cleanUp.lightningConductor = conductor.AddComponent<LightningConductor>();
			root.AddComponent<LightningLog>().characterEvents = events;
			Blood(root, events);
			CharacterHitFlash flash = model.AddComponent<CharacterHitFlash>();
			flash.renderer = model.GetComponent<Renderer>();
			flash.glowMaterials = new[] { HitGlow() };
			flash.characterEvents = events;
			flash.combatant = root.GetComponent<Combatant>();
			if (root.GetComponentsInChildren<AI_A_Fly>(true).Length > 0)
			{
				CharacterFlyingSounds wings = model.AddComponent<CharacterFlyingSounds>();
				wings.audioPlayer = root.GetComponent<AudioPlayer>();
				wings.wingBeatSounds.Add(Sound("wing beat", 0.4f));
				model.GetComponent<Animation>().GetClip("Air-Idle").AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlayWingBeat" });
				cleanUp.ragdoll = Ragdoll(root.name);
				return;
			}

			GameObject voice = Voice(root, root.tag.ToLowerInvariant(), events);
			Animation anim = Level.Find<Animation>(root);
			foreach (string attack in new[] { "attack1", "attack2" })
				Level.Events(anim, model.GetComponent<AnimationEventsDistributor>(), voice, attack, (0.2f, "PlayAttackSound"));
			if (root.tag == "Cyclops")
				root.AddComponent<PlayMusic>().asset = Sound("battle theme", 60);
		}

		/// <summary>The voice child of a character: attack grunts, hurt cries (and death at the body), impacts by damage type.</summary>
		static GameObject Voice(GameObject root, string who, CharacterEvents events)
		{
			GameObject voice = Level.Child(root, "Voice");
			AudioPlayer player = voice.AddComponent<AudioPlayer>();
			voice.AddComponent<CharacterAttackSounds>().attackSounds = new List<AudioAsset> { Sound(who + " attack cry", 0.5f) };
			voice.GetComponent<CharacterAttackSounds>().audioPlayer = player;
			CharacterHurtSounds hurt = voice.AddComponent<CharacterHurtSounds>();
			hurt.audioPlayer = player;
			hurt.characterEvents = events;
			hurt.hurtSounds = new List<AudioAsset> { Sound(who + " hurt", 0.6f) };
			CharacterImpactSounds impacts = Level.Child(root, "Impact Sounds").AddComponent<CharacterImpactSounds>();
			impacts.audioPlayer = impacts.gameObject.AddComponent<AudioPlayer>();
			impacts.characterEvents = events;
			impacts.impactSoundSets = new List<CharacterImpactSoundSet>
			{
				new CharacterImpactSoundSet { damageType = DamageType.melee, impactSounds = { Sound("blade hits flesh", 0.3f) }, blockSounds = { Sound("blade hits shield", 0.3f) } },
				new CharacterImpactSoundSet { damageType = DamageType.electrical, impactSounds = { Sound("lightning hits", 0.5f) } }
			};
			return voice;
		}

		/// <summary>A blood burst at the chest whenever the character is hurt, with a splat on the ground below.</summary>
		static void Blood(GameObject root, CharacterEvents events)
		{
			GameObject chest = Level.Child(root, "Blood");
			chest.transform.localPosition = new Vector3(0, 1.3f, 0.2f);
			Blood blood = chest.AddComponent<Blood>();
			blood.characterEvents = events;
			blood.blood = Effect("Blood Burst", "blood");
			blood.bloodPos = chest.transform;
			blood.bloodSplat = Effect("Blood Splat", "blood splat");
			blood.groundLayer = 1 << Level.GroundLayer;
		}

		/// <summary>
		/// The lightning rod: it rises over the prop for 1 s, charges its glow and electricity for 1 s, then its bolts
		/// strike every enemy conductor within 20 m (30 damage each, after the bolt's travel at 20 m/s) and it goes 1 s later.
		/// </summary>
		static GameObject LightningRod()
		{
			var go = EngineHost.Prefab(new GameObject("Lightning Rod"));
			go.AddComponent<MeshRenderer>().sharedMaterial = Look("lightning rod");
			global::LightningRod rod = go.AddComponent<global::LightningRod>();
			rod.layer = 1 << Enemies.EnemyLayer;
			rod.sfxplayer = Level.Child(go, "Thunder").AddComponent<AudioPlayer>();
			rod.chargePlayer = Level.Child(go, "Charge").AddComponent<AudioPlayer>();
			rod.lightningSfx = Sound("thunder", 2);
			rod.chargeSfx = Sound("lightning charge", 2);
			rod.blastSfx = Sound("lightning blast", 1.5f);
			rod.glow = Level.Child(go, "Glow");
			rod.glow.AddComponent<MeshRenderer>().material = Look("rod glow");
			rod.glow.renderer.material.SetColor("_TintColor", Color.white);
			rod.glow.renderer.enabled = false;
			GameObject electricity = Level.Child(go, "Electricity");
			rod.electricity = electricity.AddComponent<ParticleEmitter>();
			rod.electricity.emit = false;
			electricity.AddComponent<ParticleRenderer>();
			rod.bolt = EngineHost.Prefab(new GameObject("Lightning Bolt"));
			rod.bolt.AddComponent<MeshRenderer>().sharedMaterial = Look("lightning bolt");
			rod.bolt.AddComponent<ElectricArc>();
			go.AddComponent<LightningLog>();
			return go;
		}

		/// <summary>The earthquake: a ring spreading from the caster's feet at 10 m/s to 20 m, hitting each enemy once (10 damage, stun, push).</summary>
		static GameObject EarthQuake()
		{
			var go = EngineHost.Prefab(new GameObject("Earthquake") { layer = QuakeLayer });
			for (int layer = 0; layer < 32; layer++)
				Physics.IgnoreLayerCollision(QuakeLayer, layer, layer != Enemies.EnemyLayer);
			SphereCollider ring = go.AddComponent<SphereCollider>();
			ring.isTrigger = true;
			ring.radius = 0.1f;
			go.AddComponent<Rigidbody>().isKinematic = true; // for its trigger messages with the enemies' hit zones
			go.AddComponent<EarthQuakeDamager>();
			go.AddComponent<ParticleEmitter>();
			PlaySoundOnStart rumble = go.AddComponent<PlaySoundOnStart>();
			rumble.audioPlayer = go.AddComponent<AudioPlayer>();
			rumble.sounds = new[] { Sound("earthquake rumble", 2) };
			return go;
		}

		/// <summary>The broken barrier's rubble: four stones thrown up from below.</summary>
		static GameObject Debris()
		{
			var go = EngineHost.Prefab(new GameObject("Barrier Debris"));
			for (int i = 0; i < 4; i++)
			{
				GameObject stone = Level.Child(go, "Stone " + i);
				stone.transform.localPosition = new Vector3(i * 1.5f - 2.25f, 1, 0);
				stone.AddComponent<MeshRenderer>().sharedMaterial = Look("debris");
				stone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
				stone.AddComponent<Rigidbody>().mass = 100;
				stone.AddComponent<Debris>();
			}
			return go;
		}

		/// <summary>A ragdoll in the character's bones (torso, Model): one body at the torso, which the killing blow pushes.</summary>
		static GameObject Ragdoll(string kind)
		{
			var go = EngineHost.Prefab(new GameObject(kind + " Ragdoll"));
			GameObject torso = Level.Child(go, "torso");
			CapsuleCollider body = torso.AddComponent<CapsuleCollider>();
			body.center = Vector3.up;
			body.height = 2;
			body.radius = 0.5f;
			Rigidbody rigidbody = torso.AddComponent<Rigidbody>();
			rigidbody.mass = 150;
			GameObject model = Level.Child(torso, "Model");
			model.AddComponent<MeshRenderer>().sharedMaterial = Look(kind.ToLowerInvariant());
			BasicHitFlash glow = model.AddComponent<BasicHitFlash>();
			glow.renderer = model.GetComponent<Renderer>();
			glow.glowMaterials = new[] { HitGlow() };
			InertRagdoll ragdoll = go.AddComponent<InertRagdoll>();
			ragdoll.baseBody = rigidbody;
			ragdoll.baseTransform = torso.transform;
			return go;
		}

		static Material HitGlow()
		{
			Material glow = Look("hit glow");
			glow.SetVector("_FresCol", new Vector4(1, 0.5f, 0, 1));
			return glow;
		}

		/// <summary>An effect prefab: a picture and a burst of particles that stops after half a second.</summary>
		static GameObject Effect(string name, string art)
		{
			var go = EngineHost.Prefab(new GameObject(name));
			go.AddComponent<MeshRenderer>().sharedMaterial = Look(art);
			go.AddComponent<ParticleEmitter>();
			go.AddComponent<WaitAndStopEmit>().autoStop = true;
			return go;
		}

		static void Music(string theme)
		{
			PlayMusic music = Add<PlayMusic>("Music");
			music.asset = Sound(theme, 60);
			music.duration = 2;
		}

		static void ButtonSounds()
		{
			ButtonManager buttons = GameObject.FindWithTag("ButtonManager").GetComponent<ButtonManager>();
			buttons.player = buttons.gameObject.AddComponent<AudioPlayer>();
			buttons.defaultClickSound = Sound("button click", 0.2f);
			buttons.defaultHoverSound = Sound("button hover", 0.1f);
		}

		/// <summary>A placeholder sound: a clip of that length under the sound's name.</summary>
		public static AudioAsset Sound(string name, float length)
		{
			AudioAsset asset = ScriptableObject.CreateInstance<AudioAsset>();
			asset.name = name;
			asset.clip = AudioClip.Create(name, length);
			return asset;
		}

		static Material Look(string name)
		{
			return new Material(Shader.Find("Diffuse")) { name = name, mainTexture = Art(name, 16, 16) };
		}

		/// <summary>For `screen` in the level: the sounds playing, the image effects, the managed lights, burning characters and the effects about.</summary>
		public static IEnumerable<string> Describe()
		{
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).OrderBy(s => s.name))
				yield return "sound '" + s.clip.name + "' on '" + s.name + "', volume " + F(s.volume) + (AudioListener.volume < 1 ? ", heard at " + F(s.volume * AudioListener.volume) : "");
			foreach (ImageEffectBase effect in Object.FindObjectsOfType<ImageEffectBase>())
				yield return "image effect " + effect.GetType().Name + (effect.enabled ? " on" : " off") + (effect is FadableImageEffect f ? ", strength " + F(f.effectStrength) : "");
			foreach (ManagedLight light in Object.FindObjectsOfType<ManagedLight>().OrderBy(l => l.name))
			{
				Light l = light.GetComponent<Light>();
				yield return "light '" + light.name + "' " + (l.enabled ? "on" : "off") + ", intensity " + F(l.intensity);
			}
			foreach (BurningTent tent in Object.FindObjectsOfType<BurningTent>())
				yield return "burning tent " + (tent.fireFx.GetComponent<ParticleEmitter>().emit ? "on fire" : "smouldering");
			foreach (CharacterOnFire fire in Object.FindObjectsOfType<CharacterOnFire>().Where(f => f.GetComponent<FireTarget>() == null))
				if (fire.emitterStoppers[0].particleEmitter.emit)
					yield return "'" + fire.name + "' on fire";
			foreach (WeaponTrailRenderer trail in Object.FindObjectsOfType<WeaponTrailRenderer>().Where(t => t.GetComponent<OrbMove>() == null))
				yield return "sword trail " + (trail.on ? "drawn" : trail.empty ? "none" : "fading");
			foreach (CharacterHitFlash flash in Object.FindObjectsOfType<CharacterHitFlash>())
				if (flash.renderer.sharedMaterials.Any(m => m != null && m.name.StartsWith("hit glow")))
					yield return "'" + flash.transform.parent.name + "' flashing";
			string[] spawned = { "Blood Burst", "Blood Splat", "Lightning Rod", "Lightning Bolt", "Earthquake", "Barrier Debris", "Chimera Ragdoll" };
			foreach (var kind in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && spawned.Any(s => t.name == s + "(Clone)")).GroupBy(t => t.name).OrderBy(g => g.Key))
			{
				Rigidbody body = kind.Last().GetComponentInChildren<Rigidbody>();
				yield return "effect '" + kind.Key + "'" + (kind.Count() > 1 ? " x" + kind.Count() + ", the last" : "") + " at " + Level.V((body != null ? body.transform : kind.Last()).position);
			}
		}

		static string F(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Prints the lightning special's course, as the host prints the game's events: on the rod, its strike's targets and its
	/// end; on a conductor's character, each bolt's damage.
	/// </summary>
	public class LightningLog : MonoBehaviour
	{
		public CharacterEvents characterEvents;

		void Start()
		{
			if (characterEvents != null)
			{
				characterEvents.damageEvent.Subscribe(d =>
				{
					if (d.damageType == DamageType.electrical)
						Debug.Log("[lightning] '" + name + "' struck for " + d.damage + " at " + T(Time.time) + " s, " + F(Vector3.Distance(GetComponentInChildren<CombatDamageCollider>().transform.position, d.damager.cachedTransform.position)) + " m from '" + d.damager.name + "'");
				});
				return;
			}
			global::LightningRod rod = GetComponent<global::LightningRod>();
			isRod = true;
			Debug.Log("[lightning] rod over '" + rod.caster.name + "' at " + T(Time.time) + " s, striking at " + T(Time.time + rod.travelTime + rod.lifeTime) + " s, conductors: " + string.Join(", ", rod.targetConductors.Select(c => "'" + c.transform.parent.name + "' " + F(Vector3.Distance(c.transform.parent.position, rod.caster.position)) + " m")));
		}

		void OnDestroy()
		{
			if (isRod)
				Debug.Log("[lightning] rod gone at " + T(Time.time) + " s");
		}

		bool isRod;

		static string T(float time)
		{
			return time.ToString("0.00", CultureInfo.InvariantCulture);
		}

		static string F(float v)
		{
			return v.ToString("0.#", CultureInfo.InvariantCulture);
		}
	}
}
