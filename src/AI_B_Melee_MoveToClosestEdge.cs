/*
 * Handles attack targets whose polygon pathing reports as unreachable. It walks the character to
 * the closest edge point of the reachable polygon nearest the target. IsValid computes that walk
 * point lazily, stores the target position it was based on, and flags a recalculation once the
 * target has moved far enough. Arrival uses the same latch as the other melee behaviours: it is
 * set inside minRange and cleared beyond maxRange.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_B_Melee_MoveToClosestEdge : AI_Behaviour {

	public float minRange = 2.0f;
	public float maxRange = 3.0f;
	
	/// <summary>
	/// Flat distance the target must move from the cached position before the walk point is
	/// recomputed.
	/// </summary>
	public float secondBestRecalculationThreshold = 3.0f;
	
	private Vector3 cachedTargetPositionForSecondBest;
	
	private Vector3 walkTargetPosition = Vector3.zero;
	
	private bool updatePositions;
	
	private bool _inPosition;
	
	private bool CloseEnoughToPosition(Vector3 targetPosition) {
		
		Vector3 point = Math.FlattenY(trans.position);
		
		Vector3 target = Math.FlattenY(targetPosition);
		
		float d = Vector3.SqrMagnitude(point - target);
		
		float minSqDist = minRange * minRange;
		float maxSqDist = maxRange * maxRange;
		
		if (!_inPosition) {
			if (d < minSqDist) {
				_inPosition = true;
			}
		}
		
		else if (_inPosition && d > maxSqDist) {
			_inPosition = false;
		}
		
		return _inPosition;
	}
	
	public override bool IsValid() {
		
		if (brain.attackTarget == null) return false;
		
		// This behaviour only runs while the target's polygon is unreachable.
		if (pathing.IsReachable(brain.attackTarget.navigationEntity.currentPolygon)) {
			return false;
		}
		
		updatePositions = shouldUpdateAllPositions;
		
		// A zero walk point is read as not yet computed.
		if (walkTargetPosition == Vector3.zero || updatePositions) {
			
			cachedTargetPositionForSecondBest = brain.attackTarget.position;
			
			walkTargetPosition = GetSecondBest(brain.attackTarget.position);
		}
		
		return !CloseEnoughToPosition(walkTargetPosition);
	}
	
	public override void Behave() {
		
		// Reads the flag that IsValid set, so IsValid must run before Behave in the same tick.
		if (updatePositions) {
			walkTargetPosition = GetSecondBest(brain.attackTarget.position);
		}
		
		travel.MoveTo(walkTargetPosition);
		
		focus.LookAlong(travel.moveDirection);
		
	}
	
	private bool shouldUpdateAllPositions {
		get {
			float sqdist = Math.FlattenY(brain.attackTarget.position - cachedTargetPositionForSecondBest).sqrMagnitude;
			
			// Example: a threshold of 3 compares against 9, so a flat move of 3.5 (squared 12.25)
			// triggers a recompute.
			if (sqdist > secondBestRecalculationThreshold * secondBestRecalculationThreshold) {
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Picks the reachable polygon whose playerPosition is nearest the target, using full 3D
	/// squared distance, then clamps to the closest point on that polygon's edges. A null or empty
	/// list returns the character's own position.
	/// </summary>
	public Vector3 GetSecondBest(Vector3 target) {
		
		List<NavigationPolygon> polys = pathing.reachablePolygons;
		
		if (polys == null) {
			return navigationEntity.position;
		}
		
		float min = Mathf.Infinity;
		NavigationPolygon minPoly = null;
		
		foreach(NavigationPolygon poly in polys) {
			var d = (poly.playerPosition - target).sqrMagnitude;
			if (d < min) {
				min = d;
				minPoly = poly;
			}
		}
		
		if (minPoly == null) {
			return navigationEntity.position;
		}
		
		return minPoly.GetClosestPointOnEdges(target);
	}
	
	
}
