/*
 * Met when every listed wave has completed since the owning wave last started or the level began,
 * with null slots counting as done; wavesComplete holds one flag per list slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WavesCompletedConditionLogic : ConditionLogic {
	
	protected bool[] wavesComplete;
	public List<Wave> _waves;
	
	/// <summary>
	/// A new instance starts with one null slot, so with nothing else added it is met.
	/// </summary>
	public WavesCompletedConditionLogic(WaveCondition condition) : base(condition) { waves.Add(null); }
	
	public List<Wave> waves { get {
	      if (_waves == null) {
	         _waves = new List<Wave>();
	      }
	      return _waves;
	      }
   	}
	
	/// <summary>
	/// Counts down from the list size for each completed wave and each null slot. With [A, null],
	/// it is met once A completes.
	/// </summary>
	public override bool conditionMet {
		get {
			// With [A, B, null] and only A done the count ends at 1, so it is not met; an empty
			// list starts at 0 and is met.
			int numConditionsMet = waves.Count;
			for (int i = waves.Count - 1; i >= 0; --i) {
				if (waves[i] != null) {
					// wavesComplete has to be allocated by Reset, through level start or the
					// owning wave's start, before any non-null slot is read.
					if (wavesComplete[i]) { numConditionsMet --; }
				} else { numConditionsMet --; }
			}
			return numConditionsMet == 0;
		}
	}
	
	public override void OnWaveComplete(Wave w) {
		// IndexOf marks only the first slot holding w, and waves not in the list are ignored.
		int index = waves.IndexOf(w);
		if (index >= 0) {
			wavesComplete[index] = true;
		}
	}
	
	public override void OnWaveStart(Wave w) {
		if (w == this.wave) {
			Reset();
		}
	}
	
	public override void OnLevelStart() {
		Reset();
	}
	
	protected void Reset() {
		// The array is sized from waves.Count only on first allocation; later resets just clear
		// it.
		if (wavesComplete == null) {
			wavesComplete = new bool[waves.Count];
		}
		for (int i = wavesComplete.Length - 1; i >= 0; --i) {
			wavesComplete[i] = false;
		}
	}
}
