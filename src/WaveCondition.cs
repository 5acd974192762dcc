/*
 * Serializable wrapper that pairs a condition type with one logic object per type and forwards
 * checks and lifecycle hooks to the logic matching the current type, but only while enabled; a
 * disabled condition never reports met and ignores every hook. Changing the type replaces the
 * logic, which reads its owning wave back through this wrapper.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveCondition {
	
	public bool enabled = true;

	public WaveConditionType _type;
	public Wave wave;
	public AlwaysConditionLogic always = null;
	public TimerConditionLogic timer = null;
	public TriggersConditionLogic triggers = null;
	public WavesCompletedConditionLogic wavesCompleted = null;
	public PercentKilledConditionLogic percentKilled = null;
	
	public WaveCondition(WaveConditionType conditionType, Wave wave) {		
		type = conditionType;
		// If the requested type yields no logic object, the condition falls back to Always.
		if (conditionLogic == null) type = WaveConditionType.Always;
		this.wave = wave;
	}
	
	public WaveConditionType type {
		get { return _type; }
		set {
			// Setting the current type again does nothing, so the existing logic and its
			// configured values survive; a real change clears the always, timer, triggers and
			// wavesCompleted fields and builds fresh logic for the new type.
			if (_type != value) {
				always = null;
				timer = null;
				triggers = null;
				wavesCompleted = null;
				switch (value) {
				case WaveConditionType.Always: this.always = new AlwaysConditionLogic(this); break;
				case WaveConditionType.Timer: this.timer = new TimerConditionLogic(this); break;
				case WaveConditionType.Triggers: this.triggers = new TriggersConditionLogic(this); break;
				case WaveConditionType.WavesCompleted: this.wavesCompleted = new WavesCompletedConditionLogic(this); break;
				case WaveConditionType.PercentKilled: this.percentKilled = new PercentKilledConditionLogic(this); break;
				}
				_type = value;
			}
		}
	}
	
	public ConditionLogic conditionLogic {
	    get {
	        switch (type) {
	            case WaveConditionType.Always: return always;
	            case WaveConditionType.Timer: return timer;
	            case WaveConditionType.Triggers: return triggers;
	            case WaveConditionType.WavesCompleted: return wavesCompleted;
				case WaveConditionType.PercentKilled: return percentKilled;
	            // Any other type value yields null.
	            default: return null;
	        }
	    }
	}	
	
	public bool conditionMet { get { return enabled ? conditionLogic.conditionMet : false; } }
	
	public void Update() { if (enabled) conditionLogic.Update(); }

	public void OnWaveStart(Wave w) { if (enabled) conditionLogic.OnWaveStart(w); }

	public void OnWaveComplete(Wave w) { if (enabled) conditionLogic.OnWaveComplete(w); }

	public void OnLevelStart() { if (enabled) conditionLogic.OnLevelStart(); }
}
