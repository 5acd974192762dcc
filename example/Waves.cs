using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The level's flow, under one root "Level Flow": an intro pan; attack phase 1 (Makhai that come back two at a time
	/// once all are down, until 3 are killed), after which the barrier breaks and the polygon behind it opens; a zone
	/// behind the barrier that starts attack phase 2 (Makhai and a Cyclops, done when the Makhai have taken two Makhai's
	/// health in damage); then the level-complete phase, which plays the final cutscene. With GAME_WAVES=older the older WaveManager runs instead.
	/// </summary>
	public static class Waves
	{
		/// <summary>Where phase 2 starts: a zone across the level behind the barrier (z = 4).</summary>
		public static readonly Vector3 ZoneCenter = new Vector3(0, 1.5f, 6.5f);

		public static void Build(FlockCreator flock, TriggeredEvent[] finalCutscene)
		{
			var root = new GameObject("Level Flow");
			FlowLog log = Part(root, "Flow Log").AddComponent<FlowLog>();
			GameObject makhai = Enemies.Makhai();
			if (Environment.GetEnvironmentVariable("GAME_WAVES") == "older")
			{
				Older(root, flock, makhai, log);
				return;
			}
			Part(root, "Wave Event Debugger", "Debugging").AddComponent<WaveEventDebugger>().enabled = false;

			// The intro: a pan over the arena to the hero, then a blend to the game camera.
			CameraPanSequence pan = Part(root, "Intro Pan").AddComponent<CameraPanSequence>();
			CameraPanToTarget sweep = Part(pan.gameObject, "Sweep").AddComponent<CameraPanToTarget>();
			sweep.origin = Looking(Part(sweep.gameObject, "From"), new Vector3(0, 8, 12), Vector3.zero);
			sweep.destination = Looking(Part(sweep.gameObject, "To"), new Vector3(0, 3, -13), new Vector3(0, 1, -6));
			var game = Object.FindObjectOfType<GameCam>();
			pan.shots = new List<CameraShot>
			{
				new CameraShot { cameraScript = sweep, shotDuration = 2.5f, eventsOnSkip = new TriggeredEvent[0] },
				new CameraShot { cameraScript = game, cutType = CameraCutType.crossfade, cutDuration = 1f, shotDuration = 1f, eventsOnSkip = new TriggeredEvent[0] }
			};
			IntroPhase intro = Phase<IntroPhase>(root, "Intro");
			intro.panSequence = pan;
			intro.eventsOnActivate = intro.eventsOnComplete = new TriggeredEvent[0];
			AttackPhase attack1 = Phase<AttackPhase>(root, "Attack 1");
			AttackPhase attack2 = Phase<AttackPhase>(root, "Attack 2");
			WaitForFinalCutscenePhase complete = Phase<WaitForFinalCutscenePhase>(root, "Level Complete");
			complete.eventsOnActivate = finalCutscene;
			complete.eventsOnComplete = new TriggeredEvent[0];
			intro.unlocks.Add(attack1);
			attack2.unlocks.Add(complete);
			Zone(root, "Start Zone", new Vector3(0, 1.5f, Level.SpawnPoint.z), new Vector3(3, 1, 3)).AddComponent<TriggerLevelPhase>().phasesToStart.Add(intro);
			Zone(root, "Phase 2 Zone", ZoneCenter, new Vector3(24, 1, 1)).AddComponent<TriggerLevelPhase>().phasesToStart.Add(attack2);

			// Phase 1: two Makhai ahead, two more from the flanks, off screen, whenever all are down; 3 kills complete it.
			NewSpawnGroup front = Group(root, "Spawn Front", new Vector3(-5, 0, 2), new Vector3(5, 0, 2));
			NewSpawnGroup flanks = Group(root, "Spawn Flanks", new Vector3(-9, 0, -9), new Vector3(9, 0, -9));
			NewSpawnGroup far = Group(root, "Spawn Far", new Vector3(-5, 0, 9), new Vector3(5, 0, 9));
			AttackWave wave1 = Wave(root, "Makhai 1", makhai, front, flanks, flock, 2, 1, 2);
			wave1.spawnOffScreen = true;
			AttackWave wave2 = Wave(root, "Makhai 2", makhai, far, far, flock, 2, 1, 2);
			AttackWave cyclops = Wave(root, "Cyclops", Enemies.Cyclops(), Group(root, "Spawn Cyclops", new Vector3(0, 0, 9)), null, flock, 1, 0, 0);
			wave1.transferSurvivorsToWave = wave2;
			attack1.wavesToStart.Add(wave1);
			attack2.wavesToStart.AddRange(new[] { wave2, cyclops });

			// The barrier across the level and the polygon behind it, kept shut until phase 1 is done.
			GameObject barrier = Part(root, "Wave Barrier");
			barrier.transform.position = new Vector3(0, 0, 4);
			WaveBarrier wall = barrier.AddComponent<WaveBarrier>();
			GameObject rubble = Part(barrier, "Rubble");
			rubble.AddComponent<MeshRenderer>();
			wall.blockades = new[] { rubble.AddComponent<Destructable>() };
			GameObject blocker = Part(barrier, "Wall");
			BoxCollider box = blocker.AddComponent<BoxCollider>();
			box.size = new Vector3(24, 3, 0.5f);
			box.center = new Vector3(0, 1.5f, 0);
			wall.colliderObjects = new[] { blocker };
			wall.blastSfx = ScriptableObject.CreateInstance<AudioAsset>();
			wall.blastSfx.clip = AudioClip.Create("barrier blast", 1.5f);
			wall.eventsToTrigger = new TriggeredEvent[0];
			GameObject polygon = Part(root, "Block Polygon");
			polygon.transform.position = new Vector3(2.5f, 0, 7.5f);
			BlockNavMeshPolygon block = polygon.AddComponent<BlockNavMeshPolygon>();

			GameObject events1 = Part(root, "Phase 1 Events");
			AWE_CompletePhaseWhenKilled kills = Watching<AWE_CompletePhaseWhenKilled>(events1, wave1);
			kills.killsToComplete = 3;
			kills.killRequirementMode = KillRequirementMode.CountActualKills;
			kills.levelPhaseToComplete = attack1;
			AWE_TriggerEventWhenCompleted done1 = Watching<AWE_TriggerEventWhenCompleted>(events1, wave1);
			TriggeredDestroyWaveBarriers breaks = events1.AddComponent<TriggeredDestroyWaveBarriers>();
			breaks.barriersToDestroy = new[] { wall };
			done1.eventsToTrigger = new TriggeredEvent[] { breaks, Analytics(events1, "Wave 1") };
			Watching<AWE_UnblockPolygonsOnPhaseComplete>(events1, wave1).polyBlockersToRemove = new[] { block };
			attack1.waveEventsToStart.AddRange(events1.GetComponents<AttackWaveEvent>());

			GameObject events2 = Part(root, "Phase 2 Events");
			AWE_CompletePhaseWhenKilled damage = Watching<AWE_CompletePhaseWhenKilled>(events2, wave2);
			damage.killsToComplete = 2;
			damage.killRequirementMode = KillRequirementMode.CountDamageEquivalent;
			damage.levelPhaseToComplete = attack2;
			Watching<AWE_TriggerEventWhenCompleted>(events2, wave2).eventsToTrigger = new TriggeredEvent[] { Analytics(events2, "Wave 2") };
			attack2.waveEventsToStart.AddRange(events2.GetComponents<AttackWaveEvent>());

			foreach (LevelPhase phase in new LevelPhase[] { intro, attack1, attack2, complete })
				log.Watch("phase '" + phase.name + "'", () => phase.running ? "running" : phase.completed ? "completed" : "waiting");
			foreach (AttackWave wave in new[] { wave1, wave2, cyclops })
				log.Watch("wave '" + wave.name + "'", () => wave.attackWaveState + ", " + wave.combatants.Count + " alive");
			log.Watch("barrier", () => blocker == null ? "broken, path open" : rubble.GetComponent<Renderer>().enabled ? "standing" : "breaking");
			log.Watch("polygon at (2.5, 7.5)", () => NavigationMesh.FindPolygonForPoint(polygon.transform.position).blockLayers == 0 ? "open" : "blocked");
		}

		/// <summary>
		/// The older system: a Makhai pair on a 3 s timer, done when half are dead; a pair from the right when the hero
		/// enters the zone there (x 5 to 7), done when all are dead; one more once both waves are done.
		/// </summary>
		static void Older(GameObject root, FlockCreator flock, GameObject makhai, FlowLog log)
		{
			WaveManager manager = Part(root, "Wave Manager").AddComponent<WaveManager>();
			manager.spawnManager = manager.gameObject.AddComponent<SpawnManager>();
			manager.spawnManager.groundLayers = 1 << Level.GroundLayer;
			manager.spawnManager.flockCreator = flock;
			manager.prefabs = new List<Combatant> { makhai.GetComponent<Combatant>() };
			manager.defaultSpawnGroup = OldGroup(root, "Spawn Front", new Vector3(-5, 0, 2), new Vector3(5, 0, 2));
			GameObject zone = Zone(root, "Wave Trigger", new Vector3(6, 1.5f, -6), new Vector3(2, 1, 6));
			WaveTrigger trigger = zone.AddComponent<WaveTrigger>();

			Wave timed = OldWave("Timer Wave", 2, null, WaveConditionType.Timer, 0.5f);
			timed.startConditions[0].timer.time = 3;
			Wave triggered = OldWave("Trigger Wave", 2, OldGroup(root, "Spawn Right", new Vector3(9, 0, 0), new Vector3(9, 0, -9)), WaveConditionType.Triggers, 1);
			triggered.startConditions[0].triggers.triggers.Add(trigger);
			Wave last = OldWave("Last Wave", 1, null, WaveConditionType.WavesCompleted, 1);
			last.startConditions[0].wavesCompleted.waves[0] = timed;
			last.startConditions[0].wavesCompleted.waves.Add(triggered);
			manager.waves = new List<Wave> { timed, triggered, last };

			manager.SubscribeToWaveUpdates(log.gameObject);
			foreach (Wave wave in manager.waves)
				log.Watch("wave '" + wave.label + "'", () => wave.state + ", progress " + wave.progress.ToString("0.##", CultureInfo.InvariantCulture));
			log.Watch("wave trigger", () => trigger.triggered ? "entered" : zone.activeSelf ? "armed" : "off");
		}

		/// <summary>A wave of Makhai (prefab 0) that starts on one condition and completes when that share of it is dead.</summary>
		static Wave OldWave(string label, int number, SpawnGroup group, WaveConditionType start, float killedToComplete)
		{
			Wave wave = ScriptableObject.CreateInstance<Wave>();
			wave.name = wave.label = label;
			wave.spawnGroup = group;
			wave.spawnData = new List<WaveManager.WaveSpawnData> { new WaveManager.WaveSpawnData { prefabIndex = 0, number = number } };
			wave.startConditions.Add(new WaveCondition(start, wave));
			var complete = new WaveCondition(WaveConditionType.PercentKilled, wave);
			complete.percentKilled.realProgress = killedToComplete;
			wave.completeConditions.Add(complete);
			return wave;
		}

		static SpawnGroup OldGroup(GameObject root, string name, params Vector3[] points)
		{
			SpawnGroup group = Part(root, name).AddComponent<SpawnGroup>();
			group._points = points.Select(p => Point(group.gameObject, p)).ToList();
			return group;
		}

		static GameObject Part(GameObject parent, string name, string tag = null)
		{
			var go = new GameObject(name);
			if (tag != null)
				go.tag = tag;
			go.transform.parent = parent.transform;
			return go;
		}

		static Transform Looking(GameObject go, Vector3 position, Vector3 at)
		{
			go.transform.position = position;
			go.transform.rotation = Quaternion.LookRotation(at - position);
			return go.transform;
		}

		static T Phase<T>(GameObject root, string name) where T : LevelPhase
		{
			T phase = Part(root, name).AddComponent<T>();
			phase.unlocks = new List<LevelPhase>();
			phase.deactivates = new List<LevelPhase>();
			phase.unlockOnFailure = new List<LevelPhase>();
			phase.eventsOnStart = new List<TriggeredEvent>();
			return phase;
		}

		/// <summary>A trigger box above the ground (so the ground does not touch it).</summary>
		static GameObject Zone(GameObject root, string name, Vector3 center, Vector3 size)
		{
			GameObject zone = Part(root, name);
			zone.transform.position = center;
			BoxCollider box = zone.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			return zone;
		}

		static Transform Point(GameObject group, Vector3 at)
		{
			Transform point = Part(group, "Point").transform;
			point.position = at;
			point.rotation = Quaternion.Euler(0, 180, 0);
			return point;
		}

		/// <summary>A spawn group whose points (facing the hero, -z) are its children, made before it reads them in Awake.</summary>
		static NewSpawnGroup Group(GameObject root, string name, params Vector3[] points)
		{
			GameObject group = Part(root, name);
			foreach (Vector3 p in points)
				Point(group, p);
			return group.AddComponent<NewSpawnGroup>();
		}

		static AttackWave Wave(GameObject root, string name, GameObject prefab, NewSpawnGroup first, NewSpawnGroup extras, FlockCreator flock, int atStart, int extrasWhenLessThan, int extrasToSpawn)
		{
			AttackWave wave = Part(root, name).AddComponent<AttackWave>();
			wave.combatantPrefab = prefab.GetComponent<Combatant>();
			wave.spawnFirstBatchFrom = first;
			wave.spawnExtrasFrom = extras;
			wave.flock = flock;
			wave.spawnAtStart = atStart;
			wave.spawnExtrasWhenLessThan = extrasWhenLessThan;
			wave.extrasToSpawn = extrasToSpawn;
			return wave;
		}

		static T Watching<T>(GameObject go, AttackWave wave) where T : AttackWaveEvent
		{
			T e = go.AddComponent<T>();
			e.wavesToMonitor.Add(wave);
			return e;
		}

		static AnalyticsWaveEndedEvent Analytics(GameObject go, string label)
		{
			AnalyticsWaveEndedEvent e = Part(go, "Analytics " + label).AddComponent<AnalyticsWaveEndedEvent>();
			e.waveLabel = label;
			return e;
		}
	}

	/// <summary>
	/// The host's log of the level flow: each watched state when it changes, the game state events, and the older
	/// WaveManager's wave messages, as "[flow] ..." lines.
	/// </summary>
	public class FlowLog : MonoBehaviour
	{
		readonly List<(string name, Func<string> state)> watched = new List<(string, Func<string>)>();
		readonly Dictionary<string, string> last = new Dictionary<string, string>();

		public void Watch(string name, Func<string> state)
		{
			watched.Add((name, state));
		}

		void Start()
		{
			GameEvents.gameStateEvent.Subscribe(e => Debug.Log("[flow] game event " + e));
		}

		void LateUpdate()
		{
			foreach (var (name, state) in watched)
			{
				string now = state();
				string before;
				if (!last.TryGetValue(name, out before) || before != now)
					Debug.Log("[flow] " + name + ": " + now);
				last[name] = now;
			}
		}

		void OnWaveStarted(WaveManager.WaveInformation info)
		{
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "[flow] wave {0} of {1} started", info.number, info.total));
		}

		void OnWaveCompleted(WaveManager.WaveInformation info)
		{
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "[flow] wave {0} of {1} completed", info.number, info.total));
		}
	}
}
