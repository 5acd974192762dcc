using UnityEngine;

/// <summary>
/// The level's control frame, found by the tag "ActionAxis": "forward" is where the player walks
/// when the stick is pushed up. The directions are the transform's axes flattened onto the ground.
/// </summary>
public class ActionAxis : MonoBehaviour
{
	public Vector3 forward
	{
		get { return transform.forward.FlattenY().normalized; }
	}

	public Vector3 backward
	{
		get { return -forward; }
	}

	public Vector3 right
	{
		get { return transform.right.FlattenY().normalized; }
	}

	public Vector3 left
	{
		get { return -right; }
	}

	/// <summary>
	/// A direction given in the axis' frame (x right, y up, z forward) as a world direction.
	/// </summary>
	public Vector3 MakeRelative(Vector3 local)
	{
		return right * local.x + Vector3.up * local.y + forward * local.z;
	}
}
