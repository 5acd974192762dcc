/*
 * Registers with the PlayableAreaManager tagged "PlayableArea" on Start and unregisters on
 * destroy, and lets the manager move and turn it. connectedTransform falls back to this object's
 * own transform.
 */
using UnityEngine;

public class PlayableAreaMember : MonoBehaviour, IPlayableAreaMember
{
	private PlayableAreaManager _manager;
	private PlayableAreaManager manager
	{
		get
		{
			if (_manager == null)
			{
				_manager = Hierarchy.GetComponentWithTag<PlayableAreaManager>("PlayableArea");
			}

			return _manager;
		}
	}

	public Transform connectedTransform;

	public Transform trans {
		get
		{
			if (connectedTransform == null)
			{
				connectedTransform = transform;
			}

			return connectedTransform;
		}
	}

	private void Start()
	{
		manager.AddMember(this);
	}

	private void OnDestroy()
	{
		if (manager != null)
		{
			manager.RemoveMember(this);
		}
	}

	public void SetPosition(Vector3 pos)
	{
		// The current height is kept, so a push from the manager moves the member only across x
		// and z.
		pos.y = trans.position.y;
		trans.position = pos;
	}

	public void SetForward(Vector3 fwd)
	{
		trans.forward = fwd;
	}
}
