using UnityEngine;

/// <summary>
/// Gizmo shapes on the horizontal (XZ) plane, drawn with lines in the current Gizmos.color.
/// </summary>
public static class GizmosUtils
{
	const int CIRCLE_SEGMENTS = 32;

	/// <summary>
	/// A circle around the centre, at the centre's height.
	/// </summary>
	public static void DrawCircleXZ(Vector3 center, float radius)
	{
		DrawArcXZ(center, Vector3.forward * radius, 1f);
	}

	/// <summary>
	/// The band between two circles: both outlines and spokes joining them.
	/// </summary>
	public static void DrawRingXZ(Vector3 center, float innerRadius, float outerRadius)
	{
		DrawCircleXZ(center, innerRadius);
		DrawCircleXZ(center, outerRadius);
		for (int i = 0; i < 8; i++)
		{
			Vector3 direction = Quaternion.Euler(0f, i * 45f, 0f) * Vector3.forward;
			Gizmos.DrawLine(center + direction * innerRadius, center + direction * outerRadius);
		}
	}

	/// <summary>
	/// An arc around the centre with radius |from| (flattened), reaching halfTurnFraction of a
	/// half turn to each side of from: 0.5 draws a half circle, 1 a full one.
	/// </summary>
	public static void DrawArcXZ(Vector3 center, Vector3 from, float halfTurnFraction)
	{
		Vector3 start = new Vector3(from.x, 0f, from.z);
		float halfAngle = Mathf.Clamp01(halfTurnFraction) * 180f;
		int segments = Mathf.Max(1, Mathf.CeilToInt(CIRCLE_SEGMENTS * halfAngle / 180f));
		Vector3 previous = center + Quaternion.Euler(0f, -halfAngle, 0f) * start;
		for (int i = 1; i <= segments; i++)
		{
			float angle = -halfAngle + 2f * halfAngle * i / segments;
			Vector3 next = center + Quaternion.Euler(0f, angle, 0f) * start;
			Gizmos.DrawLine(previous, next);
			previous = next;
		}
	}

	/// <summary>
	/// A line from the origin along the vector with an arrow head at its tip, the head opened in
	/// the XZ plane.
	/// </summary>
	public static void DrawArrowXZ(Vector3 origin, Vector3 vector)
	{
		Vector3 tip = origin + vector;
		Gizmos.DrawLine(origin, tip);
		Vector3 back = new Vector3(-vector.x, 0f, -vector.z);
		if (back.sqrMagnitude <= 0f)
		{
			return;
		}
		back = back.normalized * vector.magnitude * 0.25f;
		Gizmos.DrawLine(tip, tip + Quaternion.Euler(0f, 25f, 0f) * back);
		Gizmos.DrawLine(tip, tip + Quaternion.Euler(0f, -25f, 0f) * back);
	}
}
