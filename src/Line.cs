using UnityEngine;

/// <summary>
/// The straight leg a traveller walks now: from its position (origin) to the next corner of its
/// path or to the goal itself (destination).
/// </summary>
public class Line
{
	public Vector3 origin;
	public Vector3 destination;

	public Line(Vector3 origin, Vector3 destination)
	{
		this.origin = origin;
		this.destination = destination;
	}
}
