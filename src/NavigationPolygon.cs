using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One walkable area of a NavigationMesh, read in XZ. Its corners are its child transforms, every
/// child in order round the outline (either way round); keep it convex, as paths cut straight
/// across a polygon. To make one in code: a GameObject under the mesh's object, one child per
/// corner placed at the corner's position, then this component. Polygons of one mesh that share
/// (part of) an edge in XZ are neighbours, and travellers cross through the shared part. The
/// corners are read when the mesh is built, at the first query after a polygon came or went.
/// </summary>
public class NavigationPolygon : MonoBehaviour, IAStarNode
{
	/// <summary>
	/// How far in XZ a point may lie from an outline and still be on it.
	/// </summary>
	const float TOLERANCE = 0.01f;

	/// <summary>
	/// Edges sharing less than this are not a way through.
	/// </summary>
	const float MINIMUM_PORTAL_WIDTH = 0.1f;

	[SerializeField]
	int _blockLayers;

	/// <summary>
	/// Travel layers kept out: a traveller whose travelLayers share a bit with this mask cannot
	/// enter. 0 (the default) lets everyone in.
	/// </summary>
	public int blockLayers
	{
		get { return _blockLayers; }
		set
		{
			if (_blockLayers != value)
			{
				_blockLayers = value;
				NavigationMesh.Changed(false);
			}
		}
	}

	/// <summary>
	/// The mesh this polygon is part of; null when it is under no mesh.
	/// </summary>
	public NavigationMesh mesh { get; private set; }

	List<PolygonEdge> _privateEdges = new List<PolygonEdge>();
	List<IAStarNode> _neighbours = new List<IAStarNode>();
	Dictionary<NavigationPolygon, Vector3[]> portals = new Dictionary<NavigationPolygon, Vector3[]>();
	Vector3[] points = new Vector3[0];
	Vector3 centre;
	int builtLayout = -1;

	/// <summary>
	/// The polygon's own outline edges: edge i runs from corner i to corner i + 1. A neighbour
	/// has its own edge along the shared border.
	/// </summary>
	public List<PolygonEdge> privateEdges
	{
		get
		{
			Refresh();
			return _privateEdges;
		}
	}

	public PolygonEdge GetEdge(int index)
	{
		return privateEdges[index];
	}

	public List<IAStarNode> neighbours
	{
		get
		{
			Refresh();
			return _neighbours;
		}
	}

	/// <summary>
	/// Where a walker stands to be in this polygon: the average of its corners.
	/// </summary>
	public Vector3 playerPosition
	{
		get
		{
			Refresh();
			return centre;
		}
	}

	void OnEnable()
	{
		NavigationMesh.Changed(true);
	}

	void OnDisable()
	{
		NavigationMesh.Changed(true);
	}

	/// <summary>
	/// True when the point lies inside the outline or on it, in XZ (height is ignored).
	/// </summary>
	public bool Contains(Vector3 point)
	{
		return Holds(point) > 0;
	}

	/// <summary>
	/// 2 when the point lies inside the outline in XZ, 1 when it lies just outside but within the
	/// outline tolerance, 0 otherwise.
	/// </summary>
	internal int Holds(Vector3 point)
	{
		Refresh();
		int count = points.Length;
		if (count < 3)
		{
			return 0;
		}

		bool inside = false;
		for (int i = 0, j = count - 1; i < count; j = i++)
		{
			Vector3 a = points[i];
			Vector3 b = points[j];
			if ((a.z > point.z) != (b.z > point.z)
				&& point.x < (b.x - a.x) * (point.z - a.z) / (b.z - a.z) + a.x)
			{
				inside = !inside;
			}
		}
		if (inside)
		{
			return 2;
		}
		return Math.FlattenY(ClosestPointOnOutline(point) - point).sqrMagnitude <= TOLERANCE * TOLERANCE ? 1 : 0;
	}

	/// <summary>
	/// The point of the outline nearest the given point in XZ, at the outline's height there,
	/// moved a hair (less than the outline tolerance) inwards so that it is found in this
	/// polygon rather than in a neighbour.
	/// </summary>
	public Vector3 GetClosestPointOnEdges(Vector3 point)
	{
		Refresh();
		Vector3 closest = ClosestPointOnOutline(point);
		return closest + Math.FlattenY(centre - closest).normalized * (TOLERANCE * 0.5f);
	}

	Vector3 ClosestPointOnOutline(Vector3 point)
	{
		if (points.Length == 0)
		{
			return centre;
		}

		Vector3 closest = points[0];
		float closestDistance = Mathf.Infinity;
		for (int i = 0; i < points.Length; i++)
		{
			Vector3 candidate = ClosestPointOnSegment(points[i], points[(i + 1) % points.Length], point);
			float distance = Math.FlattenY(candidate - point).sqrMagnitude;
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = candidate;
			}
		}
		return closest;
	}

	/// <summary>
	/// Closed to a traveller with any of the blocked layers.
	/// </summary>
	public bool IsAccessibleFor(IAStarTraveller traveller)
	{
		return traveller == null || (blockLayers & traveller.travelLayers) == 0;
	}

	/// <summary>
	/// Walking to a neighbour costs the XZ distance between the two centres.
	/// </summary>
	public float DistanceTo(IAStarNode neighbour, IAStarNode comingFrom, IAStarTraveller traveller)
	{
		return EstimatedDistanceTo(neighbour);
	}

	/// <summary>
	/// The straight XZ distance between the centres, never more than the walk.
	/// </summary>
	public float EstimatedDistanceTo(IAStarNode goal)
	{
		NavigationPolygon other = goal as NavigationPolygon;
		if (other == null)
		{
			return 0f;
		}
		return Math.FlattenY(other.playerPosition - playerPosition).magnitude;
	}

	/// <summary>
	/// The shared part of the border with a neighbour, as two points; false for a polygon that is
	/// not a neighbour.
	/// </summary>
	public bool GetPortal(NavigationPolygon neighbour, out Vector3 from, out Vector3 to)
	{
		Refresh();
		Vector3[] portal;
		if (neighbour != null && portals.TryGetValue(neighbour, out portal))
		{
			from = portal[0];
			to = portal[1];
			return true;
		}
		from = to = Vector3.zero;
		return false;
	}

	/// <summary>
	/// Brings the outline and neighbours up to date after polygons or meshes came or went.
	/// </summary>
	void Refresh()
	{
		if (builtLayout == NavigationMesh.layout)
		{
			return;
		}
		NavigationMesh owner = transform.GetComponentInParents<NavigationMesh>();
		if (owner != null)
		{
			owner.Build();
		}
		if (builtLayout != NavigationMesh.layout)
		{
			// Not part of a mesh: the outline alone, without neighbours.
			ReadOutline(null);
		}
	}

	/// <summary>
	/// Reads the corners from the children and forgets the neighbours; false when there are
	/// fewer than three corners.
	/// </summary>
	internal bool ReadOutline(NavigationMesh owner)
	{
		builtLayout = NavigationMesh.layout;
		_privateEdges.Clear();
		_neighbours.Clear();
		portals.Clear();

		Transform trans = transform;
		int count = trans.childCount;
		points = new Vector3[count];
		centre = Vector3.zero;
		for (int i = 0; i < count; i++)
		{
			points[i] = trans.GetChild(i).position;
			centre += points[i];
			_privateEdges.Add(new PolygonEdge(trans.GetChild(i), trans.GetChild((i + 1) % count)));
		}
		centre = count > 0 ? centre / count : trans.position;

		if (count < 3)
		{
			Debug.LogWarning("Navigation polygon '" + name + "' needs at least 3 corners (child transforms) but has " + count, this);
			mesh = null;
			return false;
		}
		mesh = owner;
		return true;
	}

	/// <summary>
	/// Makes the two polygons neighbours when one of this polygon's edges and one of the other's
	/// lie on the same line in XZ and overlap; the longest such overlap is the way through.
	/// </summary>
	internal void Connect(NavigationPolygon other)
	{
		float widest = MINIMUM_PORTAL_WIDTH;
		int ownEdge = -1;
		int otherEdge = -1;
		Vector3 portalFrom = Vector3.zero;
		Vector3 portalTo = Vector3.zero;

		for (int i = 0; i < points.Length; i++)
		{
			for (int j = 0; j < other.points.Length; j++)
			{
				Vector3 from, to;
				if (SharedPart(points[i], points[(i + 1) % points.Length], other.points[j], other.points[(j + 1) % other.points.Length], out from, out to))
				{
					float width = Math.FlattenY(to - from).magnitude;
					if (width > widest)
					{
						widest = width;
						ownEdge = i;
						otherEdge = j;
						portalFrom = from;
						portalTo = to;
					}
				}
			}
		}

		if (ownEdge < 0)
		{
			return;
		}

		_privateEdges[ownEdge].used = true;
		other._privateEdges[otherEdge].used = true;
		_neighbours.Add(other);
		other._neighbours.Add(this);
		portals[other] = new Vector3[] { portalFrom, portalTo };
		other.portals[this] = new Vector3[] { portalFrom, portalTo };
	}

	/// <summary>
	/// The part of segment a0-a1 that segment b0-b1 covers, when both lie on one line in XZ.
	/// </summary>
	static bool SharedPart(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1, out Vector3 from, out Vector3 to)
	{
		from = to = Vector3.zero;
		Vector3 along = Math.FlattenY(a1 - a0);
		float length = along.magnitude;
		if (length < TOLERANCE)
		{
			return false;
		}
		along /= length;

		Vector3 offset0 = Math.FlattenY(b0 - a0);
		Vector3 offset1 = Math.FlattenY(b1 - a0);
		if (System.Math.Abs(along.x * offset0.z - along.z * offset0.x) > TOLERANCE
			|| System.Math.Abs(along.x * offset1.z - along.z * offset1.x) > TOLERANCE)
		{
			return false;
		}

		float t0 = Vector3.Dot(along, offset0);
		float t1 = Vector3.Dot(along, offset1);
		float low = Mathf.Max(0f, Mathf.Min(t0, t1));
		float high = Mathf.Min(length, Mathf.Max(t0, t1));
		if (high - low <= TOLERANCE)
		{
			return false;
		}

		from = Vector3.Lerp(a0, a1, low / length);
		to = Vector3.Lerp(a0, a1, high / length);
		return true;
	}

	static Vector3 ClosestPointOnSegment(Vector3 a, Vector3 b, Vector3 point)
	{
		Vector3 along = Math.FlattenY(b - a);
		float lengthSquared = along.sqrMagnitude;
		float t = lengthSquared > 0f ? Mathf.Clamp01(Vector3.Dot(Math.FlattenY(point - a), along) / lengthSquared) : 0f;
		return Vector3.Lerp(a, b, t);
	}
}
