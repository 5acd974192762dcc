using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Path finding on the navigation mesh: A* over polygons for a traveller, skipping polygons that
/// block one of its travelLayers, and the straight leg to walk next along the path. Also knows
/// which polygons its own entity can reach from where it stands.
/// </summary>
public class AI_I_Pathing : AI_Info
{
	/// <summary>
	/// Whose reachable polygons are tracked; found in the parents when not set.
	/// </summary>
	public NavigationEntity navigationEntity;

	/// <summary>
	/// How far paths keep from the ends of the shared edges they pass through, so walkers stay
	/// clear of corners and of closed polygons' borders; a narrower way is passed in its middle.
	/// </summary>
	public float cornerClearance = 0.3f;

	/// <summary>
	/// A corner closer than this to the traveller counts as passed.
	/// </summary>
	const float PASSED_DISTANCE = 0.001f;

	/// <summary>
	/// A traveller this close to a shared edge it is about to cross stands in that doorway.
	/// </summary>
	const float IN_DOORWAY = 0.05f;

	List<NavigationPolygon> _reachablePolygons = new List<NavigationPolygon>();
	HashSet<NavigationPolygon> reachableSet = new HashSet<NavigationPolygon>();
	NavigationPolygon reachableFrom;
	int reachableLayers;
	int reachableChanges = -1;

	/// <summary>
	/// The polygons the entity can walk to from its current polygon, that polygon included;
	/// empty off the mesh. The list is kept and refreshed when something changes: do not alter it.
	/// </summary>
	public List<NavigationPolygon> reachablePolygons
	{
		get
		{
			UpdateReachable();
			return _reachablePolygons;
		}
	}

	public bool IsReachable(NavigationPolygon polygon)
	{
		if (polygon == null)
		{
			return false;
		}
		UpdateReachable();
		return reachableSet.Contains(polygon);
	}

	/// <summary>
	/// False for a point off the mesh.
	/// </summary>
	public bool IsReachable(Vector3 point)
	{
		return IsReachable(NavigationMesh.FindPolygonForPoint(point));
	}

	/// <summary>
	/// The polygons from the traveller's polygon to the target's, both included; null when either
	/// is off the mesh or no open way leads there. The traveller may start on a polygon closed to it.
	/// </summary>
	public List<IAStarNode> GetPath(INavigationEntity from, INavigationEntity to)
	{
		if (from == null || to == null || from.currentPolygon == null || to.currentPolygon == null)
		{
			return null;
		}
		return FindPath(from.currentPolygon, to.currentPolygon, from);
	}

	/// <summary>
	/// The leg to walk now: from the traveller's position to the first corner the path bends
	/// round, or straight to the target when nothing is in the way; null without a path.
	/// </summary>
	public Line GetLine(List<IAStarNode> path, INavigationEntity from, INavigationEntity to)
	{
		if (path == null || path.Count == 0 || from == null || to == null)
		{
			return null;
		}

		Vector3 start = from.position;
		Vector3 goal = to.position;
		foreach (Vector3 corner in StringPull(path, start, goal, cornerClearance))
		{
			if (Math.FlattenY(corner - start).sqrMagnitude > PASSED_DISTANCE * PASSED_DISTANCE)
			{
				return new Line(start, corner);
			}
		}
		return new Line(start, goal);
	}

	/// <summary>
	/// A* from start to goal over accessible neighbours; null when the goal cannot be reached.
	/// </summary>
	static List<IAStarNode> FindPath(IAStarNode start, IAStarNode goal, IAStarTraveller traveller)
	{
		var open = new List<IAStarNode>();
		var closed = new HashSet<IAStarNode>();
		var cameFrom = new Dictionary<IAStarNode, IAStarNode>();
		var walked = new Dictionary<IAStarNode, float>();
		var estimated = new Dictionary<IAStarNode, float>();

		open.Add(start);
		walked[start] = 0f;
		estimated[start] = start.EstimatedDistanceTo(goal);

		while (open.Count > 0)
		{
			IAStarNode current = open[0];
			foreach (IAStarNode node in open)
			{
				if (estimated[node] < estimated[current])
				{
					current = node;
				}
			}

			if (current == goal)
			{
				var path = new List<IAStarNode>();
				for (IAStarNode node = goal; node != null; node = cameFrom.ContainsKey(node) ? cameFrom[node] : null)
				{
					path.Insert(0, node);
				}
				return path;
			}

			open.Remove(current);
			closed.Add(current);

			IAStarNode previous = cameFrom.ContainsKey(current) ? cameFrom[current] : null;
			foreach (IAStarNode neighbour in current.neighbours)
			{
				if (closed.Contains(neighbour) || !neighbour.IsAccessibleFor(traveller))
				{
					continue;
				}

				float distance = walked[current] + current.DistanceTo(neighbour, previous, traveller);
				float known;
				if (walked.TryGetValue(neighbour, out known) && known <= distance)
				{
					continue;
				}

				cameFrom[neighbour] = current;
				walked[neighbour] = distance;
				estimated[neighbour] = distance + neighbour.EstimatedDistanceTo(goal);
				if (!open.Contains(neighbour))
				{
					open.Add(neighbour);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The corners of the shortest way from start to goal through the path's shared edges, each
	/// shortened by the clearance at both ends (the funnel algorithm, in XZ), ending with the goal.
	/// </summary>
	static List<Vector3> StringPull(List<IAStarNode> path, Vector3 start, Vector3 goal, float clearance)
	{
		// The ways through, each as its left and right end seen walking along the path.
		var lefts = new List<Vector3>();
		var rights = new List<Vector3>();
		lefts.Add(start);
		rights.Add(start);
		for (int i = 0; i + 1 < path.Count; i++)
		{
			NavigationPolygon here = path[i] as NavigationPolygon;
			NavigationPolygon next = path[i + 1] as NavigationPolygon;
			Vector3 a, b;
			if (here == null || !here.GetPortal(next, out a, out b))
			{
				continue;
			}
			if (lefts.Count == 1 && OnSegment(start, a, b))
			{
				// Standing in this doorway already: the way on starts behind it.
				continue;
			}

			Vector3 across = b - a;
			float width = Math.FlattenY(across).magnitude;
			if (width > 2f * clearance)
			{
				a += across * (clearance / width);
				b -= across * (clearance / width);
			}
			else
			{
				a = b = Vector3.Lerp(a, b, 0.5f);
			}

			Vector3 walk = next.playerPosition - here.playerPosition;
			if (Side(Vector3.zero, walk, a - b) > 0f)
			{
				lefts.Add(a);
				rights.Add(b);
			}
			else
			{
				lefts.Add(b);
				rights.Add(a);
			}
		}
		lefts.Add(goal);
		rights.Add(goal);

		var corners = new List<Vector3>();
		Vector3 apex = start;
		Vector3 left = start;
		Vector3 right = start;
		int apexIndex = 0, leftIndex = 0, rightIndex = 0;

		for (int i = 1; i < lefts.Count; i++)
		{
			Vector3 newLeft = lefts[i];
			Vector3 newRight = rights[i];

			// The right side closes in unless it would cross the left side.
			if (Side(apex, right, newRight) >= 0f)
			{
				if (SamePoint(apex, right) || Side(apex, left, newRight) < 0f)
				{
					right = newRight;
					rightIndex = i;
				}
				else
				{
					corners.Add(left);
					apex = left;
					apexIndex = leftIndex;
					right = apex;
					rightIndex = apexIndex;
					i = apexIndex;
					continue;
				}
			}

			// The left side closes in unless it would cross the right side.
			if (Side(apex, left, newLeft) <= 0f)
			{
				if (SamePoint(apex, left) || Side(apex, right, newLeft) > 0f)
				{
					left = newLeft;
					leftIndex = i;
				}
				else
				{
					corners.Add(right);
					apex = right;
					apexIndex = rightIndex;
					left = apex;
					leftIndex = apexIndex;
					i = apexIndex;
					continue;
				}
			}
		}

		corners.Add(goal);
		return corners;
	}

	/// <summary>
	/// Positive when point lies left of the line from a through b, seen from above; negative right.
	/// </summary>
	static float Side(Vector3 a, Vector3 b, Vector3 point)
	{
		return (b.x - a.x) * (point.z - a.z) - (b.z - a.z) * (point.x - a.x);
	}

	/// <summary>
	/// True when the point lies on the segment a-b in XZ, within the doorway tolerance.
	/// </summary>
	static bool OnSegment(Vector3 point, Vector3 a, Vector3 b)
	{
		Vector3 along = Math.FlattenY(b - a);
		float lengthSquared = along.sqrMagnitude;
		float t = lengthSquared > 0f ? Mathf.Clamp01(Vector3.Dot(Math.FlattenY(point - a), along) / lengthSquared) : 0f;
		return Math.FlattenY(a + along * t - point).sqrMagnitude <= IN_DOORWAY * IN_DOORWAY;
	}

	static bool SamePoint(Vector3 a, Vector3 b)
	{
		return Math.FlattenY(a - b).sqrMagnitude < PASSED_DISTANCE * PASSED_DISTANCE;
	}

	/// <summary>
	/// Floods out from the entity's polygon over open neighbours when the polygon, the entity's
	/// layers or the mesh changed since last time.
	/// </summary>
	void UpdateReachable()
	{
		if (navigationEntity == null)
		{
			navigationEntity = transform.GetComponentInParents<NavigationEntity>();
			if (navigationEntity == null)
			{
				return;
			}
		}

		NavigationPolygon from = navigationEntity.currentPolygon;
		if (from == reachableFrom && navigationEntity.travelLayers == reachableLayers && NavigationMesh.changes == reachableChanges)
		{
			return;
		}
		reachableFrom = from;
		reachableLayers = navigationEntity.travelLayers;
		reachableChanges = NavigationMesh.changes;

		_reachablePolygons.Clear();
		reachableSet.Clear();
		if (from == null)
		{
			return;
		}

		_reachablePolygons.Add(from);
		reachableSet.Add(from);
		for (int i = 0; i < _reachablePolygons.Count; i++)
		{
			foreach (IAStarNode node in _reachablePolygons[i].neighbours)
			{
				NavigationPolygon polygon = node as NavigationPolygon;
				if (polygon != null && !reachableSet.Contains(polygon) && polygon.IsAccessibleFor(navigationEntity))
				{
					_reachablePolygons.Add(polygon);
					reachableSet.Add(polygon);
				}
			}
		}
	}
}
