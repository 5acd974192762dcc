using UnityEngine;

/// <summary>
/// Copies both the position and the rotation of the followed transform in LateUpdate, after
/// animation and movement have placed it for the frame.
/// </summary>
public class LateMultiFollower : Follower
{
	void LateUpdate()
	{
		PerformUpdate();
	}

	public override void PerformUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
