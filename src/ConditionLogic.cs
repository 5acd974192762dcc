/*
 * Abstract base for wave condition variants: it keeps a back-reference to its WaveCondition,
 * reports not met by default, and offers no-op hooks that WaveCondition forwards.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ConditionLogic {
	
	public WaveCondition waveCondition;
	
	public ConditionLogic(WaveCondition condition) { this.waveCondition = condition; }
	
	public virtual bool conditionMet { get { return false; } }
	
	/// <summary>
	/// Returns null instead of throwing when no WaveCondition is attached.
	/// </summary>
	protected Wave wave { get { return waveCondition != null ? waveCondition.wave : null; } }
	
	public virtual void Update() { }
	public virtual void OnWaveStart(Wave w) { }
	public virtual void OnWaveComplete(Wave w) { }
	public virtual void OnLevelStart() { }

}
