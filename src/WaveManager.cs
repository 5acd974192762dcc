/*
 * Scene component that owns the waves and the prefab list and drives them: Start initialises each
 * wave and sends level-start to every condition, and LateUpdate, unless suspended, advances every
 * wave's state. Waves report starts and completions back through the Send methods, which pass the
 * event to every condition of every wave so any wave can react to any other, then notify
 * subscribed GameObjects by SendMessage with the wave's position among enabled waves.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[AddComponentMenu("Waves and Spawning/Wave Manager")]
public class WaveManager : MonoBehaviour {

	
	public SpawnManager spawnManager;
	
	[HideInInspector] public List<Combatant> prefabs;
	[HideInInspector] public List<Wave> waves;
	[HideInInspector] public SpawnGroup defaultSpawnGroup;
	public string[] startSounds;
	
	/// <summary>
	/// Pauses LateUpdate and also holds any pending wave run before it spawns.
	/// </summary>
	public bool suspend; 
	
	/// <summary>
	/// Per-entry spawn settings read by Wave: prefabIndex selects from prefabs, with -1 selecting
	/// nothing, number is how many spawn per run, and spawn set to false skips the entry.
	/// </summary>
	[Serializable]
	public class WaveSpawnData {
		public bool hostileOnSpawn = false;
		public int prefabIndex = -1;
		public int number = 1;	
		public bool spawn = true;
	}
	
	public GameObject RandomPrefab {
		get {
			if (prefabs.Count == 0) return null;
			// Random.Range with ints excludes the upper bound, so indexes 0 to Count-1 are equally
			// likely; an empty list returns null.
			return prefabs[UnityEngine.Random.Range(0, prefabs.Count)].gameObject;
		}
	}
	
	public Combatant GetPrefabAIObject(int index) {
		if (index < 0 || index >= prefabs.Count) {
			return null;
		}
		return prefabs[index];
	}
	
	public GameObject GetPrefab(int index) {
		// Unlike GetPrefabAIObject, this also returns null for an empty prefab slot.
		if (index < 0 || index >= prefabs.Count || prefabs[index] == null) {
			return null;
		}
		return prefabs[index].gameObject;
	}
	
	public void SendWaveCompletedMessages(Wave completedWave) {
		// Every condition list of every wave hears the event, including the completed wave's own
		// conditions.
		foreach (Wave w in waves) {
			foreach (WaveCondition c in w.startConditions) {
				c.OnWaveComplete(completedWave);
			}
			foreach (WaveCondition c in w.restartConditions) {
				c.OnWaveComplete(completedWave);
			}
			foreach (WaveCondition c in w.completeConditions) {
				c.OnWaveComplete(completedWave);
			}
		}
		// Subscribers are told only after all conditions have handled the event.
		OnWaveEnd (completedWave);
	}
	
	public void SendWaveStartedMessages(Wave startedWave) {
		foreach (Wave w in waves) {
			foreach (WaveCondition c in w.startConditions) {
				c.OnWaveStart(startedWave);
			}
			foreach (WaveCondition c in w.restartConditions) {
				c.OnWaveStart(startedWave);
			}
			foreach (WaveCondition c in w.completeConditions) {
				c.OnWaveStart(startedWave);
			}
		}
		OnWaveStart(startedWave);
	}
	
	public void SendLevelStartedMessages() {
		foreach (Wave w in waves) {
			foreach (WaveCondition c in w.startConditions) {
				c.OnLevelStart();
			}
			foreach (WaveCondition c in w.restartConditions) {
				c.OnLevelStart();
			}
			foreach (WaveCondition c in w.completeConditions) {
				c.OnLevelStart();
			}
		}
	}
	
	/// <summary>
	/// number is the 1-based position of w counting only enabled waves, or -1 if w is not listed,
	/// and total is the count of enabled waves; with A and C enabled and B disabled between them, C
	/// gets number 2 of total 2.
	/// </summary>
	private WaveInformation GetWaveInfo(Wave w) {
		int total = 0;
		int number = -1;
		foreach (Wave wa in waves) { 
			if (wa.enabled) total ++;
			if (w == wa)  number = total;
		}
		return new WaveInformation(number, total);
	}
	
	public struct WaveInformation {
		public int number;
		public int total;
		
		public WaveInformation(int n, int t) {
			number = n; total = t;
		}
	}
	
	private void OnWaveStart(Wave w) {
		foreach (GameObject go in subscribers) {
			go.SendMessage("OnWaveStarted", GetWaveInfo(w));
		}
	}
	
	private void OnWaveEnd(Wave w) {
		foreach (GameObject go in subscribers) {
			go.SendMessage("OnWaveCompleted", GetWaveInfo(w));
		}
	}
	
	public Wave this[int i] {
		get {
			if (i >= 0 && i < waves.Count) {
				return waves[i];
			}
			return null;
		}
	}
	
	private List<GameObject> subscribers = new List<GameObject>();
	
	public void SubscribeToWaveUpdates(GameObject go) {
		// Repeated subscriptions of the same object are ignored.
		if (!subscribers.Contains(go)) {
			subscribers.Add(go);
		}
	}

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so deaths set during Update are seen in the
    /// same frame.
    /// </summary>
    private void LateUpdate() {
		if (suspend) {
			return;
		}
		foreach (Wave w in waves) {
			w.UpdateState(this);
		}
	}
	
	private void Start() {
		foreach (Wave w in waves) {
			w.Init(this);
		}
		// Runs after all waves are initialised, and Unity calls Start before this component's
		// first LateUpdate, so timers without relativeTo, triggers and completed-wave flags are
		// set up before any state check.
		SendLevelStartedMessages();
	}
	
}
