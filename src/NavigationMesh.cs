using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The walkable ground: the NavigationPolygons under this object, at any depth. Enabled meshes
/// and enabled navigation entities are kept in static lists, so callers reach them through
/// FindPolygonForPoint and GetAllNavigators. Several meshes may be enabled; only polygons of the
/// same mesh become neighbours. Outlines and neighbours are worked out at the first query after
/// a mesh or polygon was enabled or disabled.
/// </summary>
public class NavigationMesh : MonoBehaviour
{
	static readonly List<NavigationMesh> meshes = new List<NavigationMesh>();
	static readonly List<INavigationEntity> navigators = new List<INavigationEntity>();

	/// <summary>
	/// Counts meshes and polygons coming and going; a mesh rebuilds when it has moved on.
	/// </summary>
	internal static int layout;

	/// <summary>
	/// Counts every change that can alter a path: the layout and the polygons' blockLayers.
	/// </summary>
	internal static int changes;

	List<NavigationPolygon> polygons = new List<NavigationPolygon>();
	int builtLayout = -1;

	void OnEnable()
	{
		meshes.AddUnique(this);
		Changed(true);
	}

	void OnDisable()
	{
		meshes.Remove(this);
		Changed(true);
	}

	internal static void Changed(bool layoutChanged)
	{
		if (layoutChanged)
		{
			layout++;
		}
		changes++;
	}

	/// <summary>
	/// The polygon of any enabled mesh whose outline holds the point in XZ; null off the mesh.
	/// On a border, an open polygon (blockLayers 0) is preferred, then the one the point is inside.
	/// </summary>
	public static NavigationPolygon FindPolygonForPoint(Vector3 point)
	{
		return FindPolygonForPoint(point, null);
	}

	/// <summary>
	/// As FindPolygonForPoint, preferring on a border a polygon open to this traveller.
	/// </summary>
	internal static NavigationPolygon FindPolygonForPoint(Vector3 point, IAStarTraveller traveller)
	{
		meshes.RemoveAll(mesh => mesh == null);
		NavigationPolygon best = null;
		int bestRank = 0;
		foreach (NavigationMesh mesh in meshes)
		{
			int rank;
			NavigationPolygon polygon = mesh.FindPolygon(point, traveller, out rank);
			if (rank > bestRank)
			{
				best = polygon;
				bestRank = rank;
			}
		}
		return best;
	}

	/// <summary>
	/// This mesh's polygon whose outline holds the point in XZ; null if none does.
	/// </summary>
	public NavigationPolygon FindPolygon(Vector3 point)
	{
		int rank;
		return FindPolygon(point, null, out rank);
	}

	/// <summary>
	/// The best polygon holding the point: open to the traveller (or open to all, without one)
	/// counts most, then having the point inside rather than on the outline. Rank 0 is none.
	/// </summary>
	internal NavigationPolygon FindPolygon(Vector3 point, IAStarTraveller traveller, out int rank)
	{
		Build();
		NavigationPolygon best = null;
		rank = 0;
		foreach (NavigationPolygon polygon in polygons)
		{
			if (polygon == null)
			{
				continue;
			}
			int holds = polygon.Holds(point);
			if (holds == 0)
			{
				continue;
			}
			bool open = traveller != null ? polygon.IsAccessibleFor(traveller) : polygon.blockLayers == 0;
			int polygonRank = (open ? 2 : 0) + holds;
			if (polygonRank > rank)
			{
				best = polygon;
				rank = polygonRank;
			}
		}
		return best;
	}

	/// <summary>
	/// Every enabled navigation entity, as a new list the caller may change.
	/// </summary>
	public static List<INavigationEntity> GetAllNavigators()
	{
		navigators.RemoveAll(navigator => (navigator as Object) == null);
		return new List<INavigationEntity>(navigators);
	}

	internal static void AddNavigator(INavigationEntity navigator)
	{
		navigators.AddUnique(navigator);
	}

	internal static void RemoveNavigator(INavigationEntity navigator)
	{
		navigators.Remove(navigator);
	}

	/// <summary>
	/// Gathers the enabled polygons under this object, reads their outlines and connects those
	/// that share an edge.
	/// </summary>
	internal void Build()
	{
		if (builtLayout == layout)
		{
			return;
		}
		builtLayout = layout;

		polygons.Clear();
		foreach (NavigationPolygon polygon in GetComponentsInChildren<NavigationPolygon>())
		{
			if (polygon.enabled && polygon.ReadOutline(this))
			{
				polygons.Add(polygon);
			}
		}

		for (int i = 0; i < polygons.Count; i++)
		{
			for (int j = i + 1; j < polygons.Count; j++)
			{
				polygons[i].Connect(polygons[j]);
			}
		}
	}
}
