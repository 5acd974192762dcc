/*
 * Plain data record of per-animation sampling state: current and previous normalized time, a
 * current and a contributing weight, current, previous, start and end positions and axes, and a
 * total rotation.
 */
using UnityEngine;

public struct AnimInfo {
	public float currentNormalizedTime;
	public float previousNormalizedTime;
	public float currentWeight;
	public float contributingWeight;
	public Vector3 currentPosition;
	public Vector3 previousPosition;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 currentAxis;
	public Vector3 previousAxis;
	public Vector3 startAxis;
	public Vector3 endAxis;
	public Quaternion totalRotation;
}
