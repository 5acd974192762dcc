using UnityEngine;

public class NonPlayableArea : MonoBehaviour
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

	/// <summary>
	/// Inside unsafeRadius is forbidden; the margin adds a ring outside it where members are
	/// steered away.
	/// </summary>
	public float unsafeRadius = 10.0f;
	public float _margin = 2.0f;
	public float margin { get { return Mathf.Max(_margin, 0.0f); } }

	public float safeRadius { get { return unsafeRadius + margin; } }

	private void Awake()
	{
		manager.AddNonPlayableArea(this);
	}

	private void OnDestroy()
	{
		if (manager != null)
		{
			manager.RemoveNonPlayableArea(this);
		}
	}

	/// <summary>
	/// Steers and pushes a member out of this forbidden zone, using the playable area it is in to
	/// decide when to leave it alone.
	/// </summary>
	public void Relocate(IPlayableAreaMember member, PlayableArea pa)
	{
		var centreDistanceSquared = (pa.trans.position - trans.position).sqrMagnitude;
		var safetyDiff = unsafeRadius - pa.unsafeRadius;
		var safetyDiffSquared = safetyDiff * safetyDiff;
		var safetySum = pa.unsafeRadius + unsafeRadius;
		var safetySumSquared = safetySum * safetySum;
		// Compares squared distances between the two zone centres to avoid square roots.
		var paUnsafeContainsMe = centreDistanceSquared <= pa.unsafeRadius * pa.unsafeRadius; // <= uZone ^ 2
		// The zones' circles overlap when the centre distance is between the difference and the
		// sum of the radii.
		var iBleedIntoZone = (centreDistanceSquared <= safetySumSquared && centreDistanceSquared >= safetyDiffSquared); // x <= (s + d) ^ 2 && x >= (s - d) ^ 2
		
		// transform properties of the target
		var tContainer = member.trans;

		// the flattened vector from zone to target
		var targetPositionDiff = Math.FlattenY(tContainer.position - trans.position);
		// the distance betwee zone and target
		var targetDistance = targetPositionDiff.magnitude;
		// the target direction from zone to target
		var targetDir = targetPositionDiff / targetDistance;
		// the distance above which the target is considered safe
		var safeDistance = safeRadius - margin;

		// deviation of the target's forward vec in the y axis
		var targetDeviationAngle = Mathf.Acos(Vector3.Dot(tContainer.forward, targetDir)) * Mathf.Rad2Deg;

		// amount of level [0, 1] the target is in the margin
		float inMargin = Mathf.Clamp01((safeRadius - targetDistance) / margin);
		
		// Allowed angle the target is allowed to skew at
		float allowedErrorAngle = Mathf.Lerp(180.0f, 90.0f, inMargin);

		
		// If the playable zone contains this zone and they overlap, but the target is outside the playable zone, stop
		if (paUnsafeContainsMe && iBleedIntoZone && !pa.Contains(member.trans.position)) return;

		// If the deviation is too big, rectify
		if (targetDeviationAngle > allowedErrorAngle)
		{
			// A rotational axis used to swing away from the zone
			var rotationAxis = Vector3.Cross(targetDir, tContainer.forward);

			// Rotate around the rotationAxis
			member.SetForward(Quaternion.AngleAxis(allowedErrorAngle, rotationAxis) * targetDir);
		}

		// If the target has entered the zone, push it back out
		if (targetDistance < safeDistance)
		{
			// The position to put the target on, whilst keeping the y value
			member.SetPosition(trans.position + targetDir * safeDistance);
		}
	}

	/// <summary>
	/// Includes the margin ring; ContainsUnsafe checks only the inner forbidden circle.
	/// </summary>
	public bool Contains(Vector3 position)
	{
		return Math.FlattenY(position - trans.position).sqrMagnitude <= safeRadius * safeRadius;
	}

	public bool ContainsUnsafe(Vector3 position)
	{
		return Math.FlattenY(position - trans.position).sqrMagnitude <= unsafeRadius * unsafeRadius;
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
		Gizmos.color = Color.blue;
		GizmosUtils.DrawCircleXZ(trans.position, safeRadius);

		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ(trans.position, unsafeRadius);
	}
}
