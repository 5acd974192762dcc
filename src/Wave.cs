/*
 * ScriptableObject for one spawn wave, advanced each frame by WaveManager through UpdateState:
 * WaitingToStart moves to Running when any start condition is met, Running moves to
 * WaitingToRestart when any complete condition is met, and WaitingToRestart returns to Running on
 * any restart condition. Entering Running goes through a coroutine on the manager that broadcasts
 * the start, waits, then spawns combatants from spawnData and toggles object groups; completion
 * toggles its own groups and broadcasts. progress reports the share of spawned combatants that
 * have died.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Wave : ScriptableObject {

	public enum State { WaitingToStart, WaitingToRestart, Running }
	
	public bool enabled = true;
	public string label = string.Empty;

	public List<WaveManager.WaveSpawnData> spawnData;
	
	State _state = State.WaitingToStart;
	/// <summary>
	/// Set while a run coroutine is pending and cleared once the wave actually enters Running.
	/// </summary>
	bool starting;
	public bool resetOnCompletion = false;
	public SpawnGroup spawnGroup;

	/// <summary>
	/// These lists are public so they serialize; they start out null and are reached through the
	/// lazily creating getters below.
	/// </summary>
	public List<WaveCondition> _startConditions = default(List<WaveCondition>);
	public List<WaveCondition> _restartConditions = default(List<WaveCondition>);
	public List<WaveCondition> _completeConditions = default(List<WaveCondition>);
	public List<ObjectGroup> _enableOnStart = default(List<ObjectGroup>);
	public List<ObjectGroup> _enableOnCompletion = default(List<ObjectGroup>);
	public List<ObjectGroup> _disableOnStart = default(List<ObjectGroup>);
	public List<ObjectGroup> _disableOnCompletion = default(List<ObjectGroup>);
	
	/// <summary>
	/// Live spawned combatants, with dead ones pruned in each UpdateState, while totalCombatants
	/// keeps the number spawned this run.
	/// </summary>
	protected List<Combatant> combatants;
	protected int totalCombatants;
	
	public bool starred;
	public bool foldout;
	
	public float progress {
		get {
			switch (state) {
				// Before the first run progress is 0, and after completion it stays 1 until the
				// next run.
				case State.WaitingToStart: return 0f; 
				case State.WaitingToRestart: return 1f;
				default: 
					// A running wave that spawned nothing counts as fully cleared.
					if (totalCombatants == 0) { return 1f; };
					// Example: 8 spawned and 2 still alive gives 1 - 2/8 = 0.75.
					return 1f - Mathf.Clamp01 ((float) combatants.Count / (float)totalCombatants);
			}
		}
	}
	
	public State state { get { return _state; } set { _state = value; } }
	public List<WaveCondition> startConditions { get {
       if (_startConditions == null) {
          _startConditions = new List<WaveCondition>();
       }
       return _startConditions;
       }
	}
	public List<WaveCondition> restartConditions { get {
       if (_restartConditions == null) {
          _restartConditions = new List<WaveCondition>();
       }
       return _restartConditions;
       }
	}
	public List<WaveCondition> completeConditions { get {
       if (_completeConditions == null) {
          _completeConditions = new List<WaveCondition>();
       }
       return _completeConditions;
       }
	}
	public List<ObjectGroup> enableOnStart { get {
       if (_enableOnStart == null) {
          _enableOnStart = new List<ObjectGroup>();
       }
       return _enableOnStart;
       }
	}
	public List<ObjectGroup> enableOnCompletion { get {
       if (_enableOnCompletion == null) {
          _enableOnCompletion = new List<ObjectGroup>();
       }
       return _enableOnCompletion;
       }
	}
	public List<ObjectGroup> disableOnStart { get {
       if (_disableOnStart == null) {
          _disableOnStart = new List<ObjectGroup>();
       }
       return _disableOnStart;
       }
	}
	public List<ObjectGroup> disableOnCompletion { get {
       if (_disableOnCompletion == null) {
          _disableOnCompletion = new List<ObjectGroup>();
       }
       return _disableOnCompletion;
       }
	}
	
	/// <summary>
	/// Out-of-range indexes return null instead of throwing.
	/// </summary>
	public WaveManager.WaveSpawnData this[int i] {
		get {
			if (i >= 0 && i < spawnData.Count) {
				return spawnData[i];
			}
			return null;
		}
	}
	
	/// <summary>
	/// Conditions are ORed; an empty list is never met, so a wave with no start conditions never
	/// starts by itself.
	/// </summary>
	protected bool AnyConditionMet(List<WaveCondition> conditions) {
		foreach (WaveCondition cond in conditions) {
			if (cond.conditionMet) return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the previous run's tally before a new spawn, creating the list on first use.
	/// </summary>
	public void Reset() {
		totalCombatants = 0;
		if (combatants == null) {
			combatants = new List<Combatant>();
		}
		combatants.Clear();
	}
	
	protected void BeginWaitingToStart(WaveManager wm) {
		state = State.WaitingToStart;
	}
	
	protected void BeginWaitingToRestart(WaveManager wm) {
		// Enabling runs before disabling, so a group in both completion lists ends disabled.
		foreach (ObjectGroup og in enableOnCompletion) {
			if (og != null) { og.Enable(); }
		}
		foreach (ObjectGroup og in disableOnCompletion) {
			if (og != null) { og.Disable(); }
		}
		// State changes before the broadcast, so handlers already see this wave as
		// WaitingToRestart with progress 1.
		state = State.WaitingToRestart;
		wm.SendWaveCompletedMessages(this);
	}
	
	/// <summary>
	/// State stays unchanged until the coroutine runs a frame later. Until then, further checks may
	/// call BeginRunning again; starting keeps them from starting a second run.
	/// </summary>
	protected void BeginRunning(WaveManager wm) {
		if (starting) return;
		starting = true;
		// Wave is a ScriptableObject with no coroutine support of its own, so the manager hosts
		// the coroutine.
		wm.StartCoroutine(RunImpl(wm));
	}
	
	System.Collections.IEnumerator RunImpl(WaveManager wm) {
		// Start messages go out before the wait, so timers, trigger flags and completed-wave flags
		// reset while the wave still holds its previous state.
		wm.SendWaveStartedMessages(this);
		yield return null; // wait a tick before spawning so that conditions can do their thing
		// While suspend is set the spawn is held, and state and starting stay as they were.
		while (wm.suspend) {
			yield return null;
		}
		// Reset, the Running state and clearing starting happen together before spawning, so
		// progress counts only this run.
		Reset();
		state = State.Running;
		starting = false;
		
		// With neither a wave group nor a default group nothing spawns, leaving totalCombatants at
		// 0 and progress at 1.
		SpawnGroup spawnFrom = spawnGroup != null ? spawnGroup : wm.defaultSpawnGroup;
		if (spawnFrom != null) {
			foreach (WaveManager.WaveSpawnData swd in spawnData) {
				if (swd.spawn) {
					// Invalid indexes, including the default -1, give a null prefab and the entry
					// spawns nothing.
					GameObject prefab = wm.GetPrefab(swd.prefabIndex);
					if (prefab != null) {
						for (int i = 0; i < swd.number; ++i) {
							GameObject go = wm.spawnManager.Spawn(prefab, spawnFrom, swd.hostileOnSpawn);
							if (go != null) {
								Combatant ai = go.GetComponent<Combatant>();
								// Only objects carrying a Combatant are tracked; others are
								// destroyed so they never count toward progress.
								if (ai != null) {
									combatants.Add(ai);
									totalCombatants ++;								
								} else {
									GameObject.Destroy(go);
								}
							}
						}
					}
				} else {
					Debug.Log("This particular spawn data is set to false!");
				}
			}
		}
		// Start groups toggle after spawning, enabling before disabling as on completion.
		foreach (ObjectGroup og in enableOnStart) {
			if (og != null) { og.Enable(); }
		}
		foreach (ObjectGroup og in disableOnStart) {
			if (og != null) { og.Disable(); }
		}
	}
	
	public void UpdateState(WaveManager wm) {
		if (!enabled) return;
		if (combatants != null) {
			// Iterates backwards so RemoveAt does not shift entries not yet visited.
			for (int i = combatants.Count-1; i >= 0; --i) { 
				if (combatants[i].gameStatus == CharacterGameStatus.dead) {
					combatants.RemoveAt(i); 
				}
			}
		}
		// Start and restart conditions tick in every state, while complete conditions tick only
		// while running.
		foreach (WaveCondition cond in startConditions) { cond.Update(); }
		foreach (WaveCondition cond in restartConditions) { cond.Update(); }
		if (state == State.Running) {
			foreach (WaveCondition cond in completeConditions) { cond.Update(); }
		}
		// Transitions read the conditions after this frame's updates.
		switch (state) {
			case State.WaitingToStart: if (AnyConditionMet(startConditions)) BeginRunning(wm); break;
			case State.WaitingToRestart: if (AnyConditionMet(restartConditions)) BeginRunning(wm); break;
			case State.Running: if (AnyConditionMet(completeConditions)) BeginWaitingToRestart(wm); break;
		}
	}
	
	/// <summary>
	/// Disabled waves are skipped here and return early from UpdateState, so they never run.
	/// </summary>
	public void Init(WaveManager wm) {
		if (enabled) BeginWaitingToStart(wm);
	}
}
