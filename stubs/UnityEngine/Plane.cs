// Part of the stand-in for the Unity engine: Plane, an infinite plane given by normal and distance.
using System;

namespace UnityEngine
{
	/// <summary>Plane of the points p with Dot(normal, p) + distance = 0; normal is unit length.</summary>
	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		/// <summary>Plane through inPoint facing inNormal.</summary>
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		/// <summary>Signed distance from the plane to the origin, measured along normal.</summary>
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		/// <summary>Signed distance of point from the plane, positive on the side normal faces.</summary>
		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(m_Normal, point) + m_Distance;
		}

		/// <summary>True when point is on the side normal faces.</summary>
		public bool GetSide(Vector3 point)
		{
			return GetDistanceToPoint(point) > 0f;
		}

		/// <summary>
		/// Distance along ray to the plane in enter. False when the ray is parallel (enter 0) or
		/// points away (enter is then the negative distance behind the origin).
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, m_Normal);
			float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (MathF.Abs(along) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}

		public override string ToString()
		{
			return "(normal:" + m_Normal + ", distance:" + m_Distance.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ")";
		}
	}
}
