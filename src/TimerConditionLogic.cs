/*
 * Counts scaled frame time after a chosen event and reports met once time seconds have passed; the
 * event is the start or completion of relativeTo, or level start when relativeTo is null, and each
 * start of the owning wave rearms it.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerConditionLogic : ConditionLogic {
	
	public enum ConditionType { starts, completes }
	
	public float time = 0f;
	public Wave relativeTo;
	public ConditionType startCondition = ConditionType.starts;
	
	protected float currentTime;
	protected bool started;
	
	public TimerConditionLogic(WaveCondition condition) : base(condition) { }
	
	/// <summary>
	/// With time left at 0 this is true even before the timer starts, because currentTime begins at
	/// 0.
	/// </summary>
	public override bool conditionMet { get { return currentTime >= time; } }
	
	public override void OnWaveStart(Wave w) {
		// The owning wave's start clears the timer first, so when relativeTo is that same wave and
		// startCondition is starts, the next check restarts it from zero in the same call.
		if (w == this.wave) {
			currentTime = 0;
			started = false;
		}
		// The started flag stops later events from restarting a timer that is already counting.
		if (!started && startCondition == ConditionType.starts && w == this.relativeTo) {
			started = true;
			currentTime = 0;
		}
	}
	
	public override void OnWaveComplete(Wave w) {
		if (!started && startCondition == ConditionType.completes && w == this.relativeTo) {
			started = true;
			currentTime = 0;
		}
	}
	
	public override void OnLevelStart() {
		if (!started && this.relativeTo == null) {
			started = true;
			currentTime = 0;
		}
	}
	
	public override void Update() {
		if (started) {
			currentTime += Time.deltaTime;
		}
	}
}
