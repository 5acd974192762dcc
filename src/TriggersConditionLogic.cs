/*
 * Met when any listed WaveTrigger has fired; level start switches all triggers on, and each start
 * of the owning wave clears their fired flags without reactivating them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TriggersConditionLogic : ConditionLogic {

	public List<WaveTrigger> _triggers;
	
	public TriggersConditionLogic(WaveCondition condition) : base(condition) { }
	
	public List<WaveTrigger> triggers {
		get {
			if (_triggers == null) {
				_triggers = new List<WaveTrigger>();
			}
			return _triggers;
		}
	}
	
	public override void OnLevelStart() {
		foreach (WaveTrigger trigger in triggers) {
			// On also clears the trigger's fired flag.
			trigger.On();
		}
	}
	
	public override void OnWaveStart(Wave w) {
		if (w == this.wave) {
			foreach (WaveTrigger trigger in triggers) {
				trigger.triggered = false;
			}
		}
	}
	
	public override void OnWaveComplete(Wave w) {
	}
	
	
	public override bool conditionMet {
		get {
			// An empty trigger list is never met.
			foreach (WaveTrigger trigger in triggers) {
				if (trigger.triggered) return true;
			}
			return false;
		}
	}
}
