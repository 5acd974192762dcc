/*
 * Range-tracking contract: a position and range, with enter and exit callbacks.
 */
using UnityEngine;

public interface IRangeEntity {
	Vector3 position { get; }
	float range { get; }
	
	void OnEnterRange(IRangeEntity other);
	void OnExitRange(IRangeEntity other);
}
