/*
 * Two ways to count kills: by damage equivalent or by actual kills.
 */
using UnityEngine;

public enum KillRequirementMode {
	CountDamageEquivalent,
	CountActualKills
}
