using UnityEngine;

/// <summary>
/// Members are allowed inside safeRadius; the margin ring beyond it steers them back in, and they
/// are pulled back once they pass its outer edge.
/// </summary>
public class PlayableArea : MonoBehaviour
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

	private Transform _trans;
	public Transform trans
	{
		get
		{
			if (_trans == null)
			{
				_trans = transform;
			}

			return _trans;
		}
	}

	public bool lockGizmos = false;

	public float safeRadius = 10.0f;
	public float _margin = 2.0f;
	public float margin { get { return Mathf.Max(_margin, 0.0f); } }

	public float unsafeRadius { get { return safeRadius + margin; } }

	private void Awake()
	{
		manager.AddPlayableArea(this);
	}

	private void OnDestroy()
	{
		if (manager != null)
		{
			manager.RemovePlayableArea(this);
		}
	}

	public bool Contains(Vector3 pos)
	{
		return Math.FlattenY(pos - trans.position).sqrMagnitude <= safeRadius * safeRadius;
	}

	/// <summary>
	/// Only called when the member is in no playable area, so the distance here is normally beyond
	/// safeRadius.
	/// </summary>
	public void Relocate(IPlayableAreaMember member)
	{
		// transform properties of the target
		var tContainer = member.trans;

		// the flattened vector from zone to target
		var targetPositionDiff = Math.FlattenY(tContainer.position - trans.position);
		// the distance betwee zone and target
		var targetDistance = targetPositionDiff.magnitude;
		// the distance above which the target should be brought back
		var safeDistance = safeRadius + margin;
		// the target direction from zone to target
		var targetDir = targetPositionDiff / targetDistance;

		// amount of level [0, 1] the target is in the margin
		var inMargin = Mathf.Clamp01((targetDistance - safeRadius) / margin);

		// Allowed rotation range
		var allowedErrorAngle = Mathf.Lerp(0.0f, 90.0f, inMargin);

		// deviation of the target's forward vec in the y axis
		var targetDeviationAngle = Mathf.Acos(Vector3.Dot(tContainer.forward, targetDir)) * Mathf.Rad2Deg;

		// Debug lines show the current heading in white and the corrected heading in red.
		Debug.DrawRay(tContainer.position, tContainer.forward * 30.0f, Color.white);
		Debug.DrawRay(tContainer.position, Quaternion.AngleAxis(allowedErrorAngle, Vector3.Cross(targetDir, tContainer.forward)) * targetDir * 30.0f, Color.red);

		// If the target heads out too directly, rectify
		if (targetDeviationAngle < allowedErrorAngle)
		{
			// A rotational axis used to swing away from the zone
			var rotationAxis = Vector3.Cross(targetDir, tContainer.forward);

			// Rotate around the rotationAxis
			member.SetForward(Quaternion.AngleAxis(allowedErrorAngle, rotationAxis) * targetDir);
		}

		// If the target has left the area, grab it back
		if (targetDistance > safeDistance)
		{
			// The position to put the target on, whilst keeping the y value
			member.SetPosition(trans.position + targetDir * safeDistance);
		}
	}

	private void OnDrawGizmos()
	{
		if (lockGizmos)
		{
			DrawGizmos();
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (!lockGizmos)
		{
			DrawGizmos();
		}
	}

	public void DrawGizmos()
	{
		Gizmos.color = Color.yellow;
		GizmosUtils.DrawCircleXZ(trans.position, safeRadius);

		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ(trans.position, unsafeRadius);
	}
}
