using UnityEngine;

/// <summary>
/// One side of a NavigationPolygon's outline, from one corner transform to the next.
/// </summary>
public class PolygonEdge
{
	public Transform from;
	public Transform to;

	/// <summary>
	/// True when a neighbouring polygon shares (part of) this edge, so travellers can cross it.
	/// </summary>
	public bool used;

	public PolygonEdge(Transform from, Transform to)
	{
		this.from = from;
		this.to = to;
	}
}
