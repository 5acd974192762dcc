using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// Score, XP, death and respawn, and the level HUD: the scoring with its penalty notice and the XP
	/// top-up after a completed level, the notifications, the HUD readouts (portrait, health and mana bars, score,
	/// points, chain and XP), two checkpoints across the level with a breakable urn each that drops a health pickup,
	/// and on the hero his portrait, mana, death clip, death camera and death sequence.
	/// </summary>
	public static class LevelHud
	{
		/// <summary>The Unity layer of checkpoints and pickups: the enemies pass through them without touching them.</summary>
		public const int TriggerLayer = 13;

		/// <summary>The checkpoints' centres: the first round the hero's start, the second 4 m ahead of it.</summary>
		public static readonly Vector3 Checkpoint1 = Level.SpawnPoint, Checkpoint2 = new Vector3(0, 0, -2);

		const string Layer = "level";

		/// <summary>Adds the level's part to the scene being built.</summary>
		public static void Build()
		{
			Master2D master = Object.FindObjectOfType<Master2D>();
			GameObject hud = GameObject.FindWithTag("HUD");
			var font = new Font("Arial");

			// The deduction notice shows through the notifications; with a completed level the XP is topped up to 100
			// (XP level 2) once the hero has a play-through, a second after the level's bonus.
			Scoring scoring = Add<Scoring>("Scoring", "Scoring");
			TriggeredEventNotification notice = scoring.gameObject.AddComponent<TriggeredEventNotification>();
			notice.priority = 1;
			notice.screens = new[] { new NotificiationInfo(scoring.notificationKey, 3f) };
			scoring.triggerOnRespawn = notice;
			TriggeredCheckXP topUp = scoring.gameObject.AddComponent<TriggeredCheckXP>();
			topUp.minimumCompletedGames = 1;
			TriggerEventsOnTimer later = scoring.gameObject.AddComponent<TriggerEventsOnTimer>();
			later.eventsToTrigger = new List<TriggeredEvent> { topUp };
			TriggeredEventOnGameEvent onComplete = scoring.gameObject.AddComponent<TriggeredEventOnGameEvent>();
			onComplete.gameEventToListenTo = GameEventType.CompleteLevel;
			onComplete.eventsToTrigger.Add(later);

			Element(master, "NOTIFY_BG", 280, 140, 400, 80);
			Element(master, "NOTIFY_TEXT", 300, 150, 360, 60);
			HUDNotifications notifications = Hud<HUDNotifications>("HUDNotifications", hud);
			notifications.tag = "HUDNotifications";
			notifications.layer = Layer;
			notifications.startAlpha = 0;
			notifications.elementSets.Add(new NotificationElementSet { layer = NotificationElementLayer.Default, elemBackground = "NOTIFY_BG", elementText = "NOTIFY_TEXT" });
			notifications.backgroundTexture = Art("notification", 256, 64);
			notifications.font = font;
			notifications.lines = 2;
			notifications.quality = 24;

			// Top left the portrait, the health and the mana bar; top right the score, the points of the last hit with the
			// chain below them, and the XP.
			Element(master, "PORTRAIT", 20, 20, 80, 80);
			Element(master, "HEALTH_BAR", 110, 34, 240, 16);
			Element(master, "MANA_BAR", 110, 62, 240, 16);
			Element(master, "SCORE", 780, 20, 160, 32).columns = 7;
			Element(master, "SCORE_LABEL", 680, 56, 90, 20);
			Element(master, "POINTS", 780, 56, 100, 20).columns = 5;
			Element(master, "CHAIN_LABEL", 680, 80, 90, 20);
			Element(master, "CHAIN", 780, 80, 40, 20).columns = 2;
			Element(master, "XP_LABEL", 680, 108, 90, 24);
			Element(master, "XP", 780, 108, 100, 24).columns = 5;
			HUDCharacterIcon portrait = Hud<HUDCharacterIcon>("Portrait", hud);
			portrait.layer = Layer;
			portrait.element_CharacterForeground = "PORTRAIT";
			Bar<HealthBar>("Health Bar", hud, Layer, "HEALTH_BAR", "health bar");
			Bar<PowerBar>("Mana Bar", hud, Layer, "MANA_BAR", "mana bar");
			Number<ScoreNumber>("Score", hud, "SCORE", 1);
			Number<ScoreUpdateNumber>("Points", hud, "POINTS", 0);
			Number<ChainUpdateNumber>("Chain", hud, "CHAIN", 0);
			Number<XPNumber>("XP", hud, "XP", 1);
			Text<ScoreText>("Score Label", hud, Layer, "SCORE_LABEL", "_score", font, 16).startAlpha = 0;
			Text<ChainText>("Chain Label", hud, Layer, "CHAIN_LABEL", "_chain", font, 16).startAlpha = 0;
			Text<XPText>("XP Label", hud, Layer, "XP_LABEL", "_xp", font, 16).startAlpha = 0;
			hud.AddComponent<HUDResetter>();

			Checkpoints(Object.FindObjectOfType<PlayerSpawner>());
		}

		/// <summary>A number of the HUD on a grid element (one digit a column), from the digits sheet, left aligned.</summary>
		static T Number<T>(string name, GameObject hud, string element, float startAlpha) where T : HUDNumber
		{
			T n = Hud<T>(name, hud);
			n.layer = Layer;
			n.element2D = element;
			n.fontSheet = Art("digits", 256, 256);
			n.hideAccces = true;
			n.startAlpha = startAlpha;
			return n;
		}

		/// <summary>
		/// Two checkpoints across the level (28 m wide, 2 m deep), each with its pickup respawn group holding an urn that
		/// drops a health pickup when broken; the pickup manager (found, or made here) spawns it.
		/// </summary>
		static void Checkpoints(PlayerSpawner spawner)
		{
			Physics.IgnoreLayerCollision(TriggerLayer, Enemies.EnemyLayer);
			GameObject tagged = GameObject.FindWithTag("PickupManager");
			PickupManager pickups = tagged != null ? tagged.GetComponent<PickupManager>() : Add<PickupManager>("PickupManager", "PickupManager");
			pickups.destructables = pickups.destructables ?? new List<DestructableToPickups>();

			var health = new GameObject("Health Pickup") { layer = TriggerLayer };
			EngineHost.Prefab(health);
			SphereCollider sphere = health.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.center = new Vector3(0, 0.5f, 0);
			sphere.radius = 0.6f;
			health.AddComponent<HealthPickup>().addHealth = 25;
			health.AddComponent<MeshRenderer>();

			foreach (var (name, at, urnAt) in new[] { ("Checkpoint 1", Checkpoint1, new Vector3(3, 0, -6)), ("Checkpoint 2", Checkpoint2, new Vector3(3, 0, -2)) })
			{
				var checkpoint = new GameObject(name) { layer = TriggerLayer };
				checkpoint.transform.position = at;
				BoxCollider zone = checkpoint.AddComponent<BoxCollider>();
				zone.isTrigger = true;
				zone.center = new Vector3(0, 2, 0);
				zone.size = new Vector3(28, 4, 2);
				RespawnTrigger trigger = checkpoint.AddComponent<RespawnTrigger>();
				trigger.playerSpawner = spawner;
				trigger.respawnPosition = checkpoint.transform;

				var group = new GameObject(name + " Pickups");
				GameObject urn = Level.Child(group, "Urn");
				urn.transform.position = urnAt;
				BoxCollider body = urn.AddComponent<BoxCollider>();
				body.center = new Vector3(0, 0.5f, 0);
				body.size = new Vector3(0.6f, 1, 0.6f);
				urn.AddComponent<MeshRenderer>();
				pickups.destructables.Add(new DestructableToPickups { destructable = urn.AddComponent<Destructable>(), pickupToSpawn = health });
				trigger.pickupRespawnGroup = group.AddComponent<PickupRespawnGroup>();
			}
		}

		/// <summary>
		/// The hero's part: portrait, mana (unless the hero has his ammo storage already), the death clip, the death
		/// camera (1 m behind and 3 m above him, panning up 3 m in 2 s while looking at him) and the death sequence; the
		/// sword breaks props.
		/// </summary>
		public static void Hero(GameObject root, Animation anim, CharacterEvents events)
		{
			CharacterInfo info = root.AddComponent<CharacterInfo>();
			info.characterName = "_" + root.name;
			info.characterTexture = Art(root.name.ToLowerInvariant() + " portrait", 128, 128);
			if (root.GetComponent<AmmoStorage>() == null)
				root.AddComponent<AmmoStorage>().startingAmmo = new[] { new AmmoStorage.AmmoSet { type = AmmoType.Mana, unlimited = false, maxAmmo = 100, startingAmmo = 100 } };
			GameObject sword = Level.Find<CombatAttackCollider>(root).gameObject;
			if (sword.GetComponent<CombatBreakableCollider>() == null)
				sword.AddComponent<CombatBreakableCollider>();

			Level.Clip(anim, "death", 1.5f, WrapMode.ClampForever, 4);
			GameObject rig = Level.Child(root, "Death Cam");
			CharacterPlayerDeathCam deathCam = rig.AddComponent<CharacterPlayerDeathCam>();
			deathCam.rootTransform = root.transform;
			deathCam.highPosition = Level.Child(root, "Death Cam High").transform;
			CameraPanToTarget pan = rig.AddComponent<CameraPanToTarget>();
			pan.origin = rig.transform;
			pan.destination = deathCam.highPosition;
			pan._target = root.transform;
			// Above the game camera's layer; the sequence gives it back when the shot ends.
			CameraPanSequence sequence = rig.AddComponent<CameraPanSequence>();
			sequence.shots = new List<CameraShot> { new CameraShot { cameraScript = pan, cutType = CameraCutType.crossfade, cutDuration = 0.5f, shotDuration = 4f, eventsOnSkip = new TriggeredEvent[0] } };
			CharacterPlayerDead dead = root.AddComponent<CharacterPlayerDead>();
			dead.characterEvents = events;
			dead.deathAnimations = new[] { "death" };
			dead.panSequence = sequence;
		}

		/// <summary>For `screen` in a level: the HUD's numbers and the notification, each with its alpha.</summary>
		public static IEnumerable<string> Describe()
		{
			foreach (HUDNumber n in Object.FindObjectsOfType<HUDNumber>().OrderBy(n => n.name))
				yield return "hud number '" + n.name + "' " + n.number + ", alpha " + Alpha(n.visualAlpha);
			foreach (HUDNotifications box in Object.FindObjectsOfType<HUDNotifications>())
				foreach (NotificationElementSet set in box.elementSets)
					yield return "hud notification '" + set.text.displayText + "', alpha " + Alpha(set.text.visualAlpha);
		}

		static string Alpha(float a)
		{
			return a.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
