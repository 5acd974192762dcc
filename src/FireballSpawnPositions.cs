using UnityEngine;

/// <summary>
/// The points Kronos throws fireballs from (e.g. his hands): every child of this object is one point.
/// </summary>
public class FireballSpawnPositions : MonoBehaviour
{
	/// <summary>
	/// The position of a random child point; this object's own position when it has none.
	/// </summary>
	public Vector3 GetPosition()
	{
		int count = transform.childCount;
		if (count == 0)
		{
			return transform.position;
		}
		return transform.GetChild(Random.Range(0, count)).position;
	}
}
