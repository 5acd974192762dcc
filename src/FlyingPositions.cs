using UnityEngine;

/// <summary>
/// The waypoints flyers move between, found by the tag "FlyingPositions": every child of this
/// object is one waypoint.
/// </summary>
public class FlyingPositions : MonoBehaviour
{
	int lastIndex = -1;

	/// <summary>
	/// A random waypoint, not the one given last time when there are others; null without waypoints.
	/// </summary>
	public Transform GetFlyingPosition()
	{
		int count = transform.childCount;
		if (count == 0)
		{
			return null;
		}

		int index = Random.Range(0, count);
		if (index == lastIndex && count > 1)
		{
			index = (index + Random.Range(1, count)) % count;
		}
		lastIndex = index;
		return transform.GetChild(index);
	}
}
