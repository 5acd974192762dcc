/*
 * Met once the owning wave's progress reaches realProgress; with 10 spawned and 4 alive, progress
 * is 0.6, so a threshold of 0.5 is met.
 */
using System;
using UnityEngine;

[Serializable]
public class PercentKilledConditionLogic : ConditionLogic {
	
	public float realProgress = 1f;
	public float progress = 1f;
	
	public PercentKilledConditionLogic(WaveCondition condition) : base(condition) { }
	
	public override bool conditionMet { get { return wave.progress >= realProgress; } }
}
