using UnityEngine;

/// <summary>
/// Keeps its object on a followed transform; a subclass decides when PerformUpdate runs.
/// </summary>
public abstract class Follower : MonoBehaviour, IFollower
{
	protected Transform target;

	public void Follow(Transform t)
	{
		target = t;
	}

	/// <summary>
	/// The object stays where it was last put.
	/// </summary>
	public void StopFollowing()
	{
		target = null;
	}

	public abstract void PerformUpdate();
}
