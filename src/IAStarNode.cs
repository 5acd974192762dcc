/*
 * Graph node contract for A* search: neighbours, per-traveller accessibility, step cost given the
 * predecessor, and a heuristic estimate to a goal.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IAStarNode {
	List<IAStarNode> neighbours { get; }
	bool IsAccessibleFor(IAStarTraveller traveller);
	float DistanceTo(IAStarNode neighbour, IAStarNode comingFrom, IAStarTraveller traveller);
	float EstimatedDistanceTo(IAStarNode goal);
}
