/*
 * Wave condition logic that reports met on every check.
 */
using System;
using UnityEngine;

[Serializable]
public class AlwaysConditionLogic : ConditionLogic {
	public AlwaysConditionLogic(WaveCondition condition) : base(condition) { }
	public override bool conditionMet { get { return true; } }
}
