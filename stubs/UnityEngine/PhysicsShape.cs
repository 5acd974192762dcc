// Part of the stand-in for the Unity engine: the geometry behind the colliders (capsules, spheres, oriented boxes).
using System;

namespace UnityEngine
{
	/// <summary>A collider's shape in world space: a capsule (segment a-b swept by radius; a sphere when a == b) or an oriented box.</summary>
	internal struct Shape
	{
		public bool isBox;
		public Vector3 a, b;
		public float radius;
		public Vector3 center;
		public Quaternion rotation;
		public Vector3 half;

		const float Eps = 1e-4f;

		public static Shape Capsule(Vector3 a, Vector3 b, float radius)
		{
			return new Shape { a = a, b = b, radius = Math.Max(radius, 0f), center = (a + b) * 0.5f, rotation = Quaternion.identity };
		}

		public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			return new Shape { isBox = true, center = center, rotation = rotation, half = Abs(half) };
		}

		/// <summary>The same shape moved by delta.</summary>
		public Shape Moved(Vector3 delta)
		{
			Shape s = this;
			s.a = a + delta;
			s.b = b + delta;
			s.center = center + delta;
			return s;
		}

		/// <summary>The same capsule with a larger radius (used for the controller's skin and ground probe).</summary>
		public Shape Grown(float extra)
		{
			Shape s = this;
			s.radius += extra;
			return s;
		}

		public Bounds bounds
		{
			get
			{
				if (!isBox)
				{
					Vector3 reach = Abs(b - a) * 0.5f + new Vector3(radius, radius, radius);
					return new Bounds((a + b) * 0.5f, reach * 2f);
				}
				Vector3 x = rotation * Vector3.right, y = rotation * Vector3.up, z = rotation * Vector3.forward;
				Vector3 ext = Abs(x) * half.x + Abs(y) * half.y + Abs(z) * half.z;
				return new Bounds(center, ext * 2f);
			}
		}

		// ---------------- distances ----------------

		public Vector3 ClosestOnSegment(Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f)
				return a;
			float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
			return a + ab * t;
		}

		/// <summary>Signed distance from p to the surface: negative inside.</summary>
		public float Distance(Vector3 p)
		{
			if (!isBox)
				return (p - ClosestOnSegment(p)).magnitude - radius;
			Vector3 q = Abs(Quaternion.Inverse(rotation) * (p - center)) - half;
			Vector3 outside = new Vector3(Math.Max(q.x, 0f), Math.Max(q.y, 0f), Math.Max(q.z, 0f));
			return outside.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0f);
		}

		/// <summary>The outward direction of the surface nearest to p.</summary>
		public Vector3 Normal(Vector3 p)
		{
			if (!isBox)
			{
				Vector3 d = p - ClosestOnSegment(p);
				if (d.sqrMagnitude > 1e-12f)
					return d.normalized;
				Vector3 axis = b - a;
				if (axis.sqrMagnitude < 1e-12f)
					return Vector3.up;
				Vector3 side = Vector3.Cross(axis, Math.Abs(axis.normalized.y) < 0.9f ? Vector3.up : Vector3.right);
				return side.normalized;
			}
			Vector3 local = Quaternion.Inverse(rotation) * (p - center);
			Vector3 q = Abs(local) - half;
			if (q.x > 0f || q.y > 0f || q.z > 0f)
			{
				Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
				return (rotation * (local - clamped)).normalized;
			}
			int i = q.x >= q.y && q.x >= q.z ? 0 : q.y >= q.z ? 1 : 2;
			return rotation * (Axis(i) * (Get(local, i) < 0f ? -1f : 1f));
		}

		// ---------------- rays ----------------

		/// <summary>Where a ray (unit direction) first enters the shape, within maxDistance; a ray that starts inside never hits.</summary>
		public bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			if (Distance(origin) < -Eps)
				return false;
			float t;
			if (isBox)
			{
				Quaternion inv = Quaternion.Inverse(rotation);
				Vector3 lo = inv * (origin - center), ld = inv * dir;
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				int axis = -1;
				float sign = 1f;
				for (int i = 0; i < 3; i++)
				{
					float o = Get(lo, i), d = Get(ld, i), h = Get(half, i);
					if (Math.Abs(d) < 1e-9f)
					{
						if (Math.Abs(o) > h)
							return false;
						continue;
					}
					float t1 = (-h - o) / d, t2 = (h - o) / d;
					if (t1 > t2)
					{
						float swap = t1;
						t1 = t2;
						t2 = swap;
					}
					if (t1 > tMin)
					{
						tMin = t1;
						axis = i;
						sign = d > 0f ? -1f : 1f;
					}
					tMax = Math.Min(tMax, t2);
				}
				if (axis < 0 || tMin > tMax || tMin < -Eps)
					return false;
				t = tMin;
				normal = rotation * (Axis(axis) * sign);
			}
			else
			{
				t = float.PositiveInfinity;
				SphereEntry(a, origin, dir, ref t);
				Vector3 ab = b - a;
				float len = ab.magnitude;
				if (len > 1e-6f)
				{
					SphereEntry(b, origin, dir, ref t);
					Vector3 u = ab / len, w = origin - a;
					Vector3 dd = dir - u * Vector3.Dot(dir, u), ww = w - u * Vector3.Dot(w, u);
					float qa = Vector3.Dot(dd, dd), qb = Vector3.Dot(ww, dd), qc = Vector3.Dot(ww, ww) - radius * radius;
					float disc = qb * qb - qa * qc;
					if (qa > 1e-12f && disc >= 0f)
					{
						float tc = (-qb - MathF.Sqrt(disc)) / qa;
						float s = Vector3.Dot(w + dir * tc, u);
						if (tc >= -Eps && s >= 0f && s <= len && tc < t)
							t = tc;
					}
				}
				if (float.IsPositiveInfinity(t))
					return false;
				normal = Normal(origin + dir * Math.Max(t, 0f));
			}
			distance = Math.Max(t, 0f);
			return distance <= maxDistance;
		}

		void SphereEntry(Vector3 c, Vector3 origin, Vector3 dir, ref float best)
		{
			Vector3 m = origin - c;
			float qb = Vector3.Dot(m, dir), qc = m.sqrMagnitude - radius * radius;
			float disc = qb * qb - qc;
			if (disc < 0f)
				return;
			float t = -qb - MathF.Sqrt(disc);
			if (t >= -Eps && t < best)
				best = t;
		}

		/// <summary>Where a sphere of this radius moving along a ray first touches the shape (sphere tracing); a start overlapping it never hits.</summary>
		public bool SphereCast(Vector3 origin, float castRadius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float t = 0f;
			// After 256 steps the cast reports no hit even within maxDistance; Unity's sphere cast
			// has no such step limit.
			for (int i = 0; i < 256; i++)
			{
				Vector3 p = origin + dir * t;
				float s = Distance(p) - castRadius;
				if (s < Eps)
				{
					if (i == 0)
						return false;
					distance = t;
					normal = Normal(p);
					return true;
				}
				t += s;
				if (t > maxDistance)
					return false;
			}
			return false;
		}

		// ---------------- overlaps ----------------

		/// <summary>The lowest signed distance of other over this capsule's segment, and where it is.</summary>
		float MinOverSegment(Shape other, out Vector3 at)
		{
			Vector3 ab = b - a;
			if (ab.sqrMagnitude < 1e-12f)
			{
				at = a;
				return other.Distance(a);
			}
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (other.Distance(a + ab * m1) <= other.Distance(a + ab * m2))
					hi = m2;
				else
					lo = m1;
			}
			at = a + ab * ((lo + hi) * 0.5f);
			float best = other.Distance(at);
			foreach (Vector3 end in new[] { a, b })
			{
				float d = other.Distance(end);
				if (d < best)
				{
					best = d;
					at = end;
				}
			}
			return best;
		}

		/// <summary>How far and along which direction this shape must move to leave other; false when they do not overlap.</summary>
		public bool Penetration(Shape other, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = 0f;
			Vector3 at;
			if (!isBox)
			{
				float s = MinOverSegment(other, out at);
				if (s >= radius)
					return false;
				depth = radius - s;
				normal = other.Normal(at);
				if (!other.isBox && (at - other.ClosestOnSegment(at)).sqrMagnitude < 1e-12f)
					normal = SeparationFallback(other);
				return true;
			}
			if (!other.isBox)
			{
				float s = other.MinOverSegment(this, out at);
				if (s >= other.radius)
					return false;
				depth = other.radius - s;
				normal = -Normal(at);
				return true;
			}
			return Boxes(this, other, out normal, out depth);
		}

		Vector3 SeparationFallback(Shape other)
		{
			Vector3 d = center - other.center;
			return d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
		}

		public bool Overlaps(Shape other)
		{
			Vector3 n;
			float d;
			return Penetration(other, out n, out d);
		}

		/// <summary>Oriented boxes by separating axes; the push is along the axis of least overlap, from other towards this.</summary>
		static bool Boxes(Shape s, Shape o, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = float.PositiveInfinity;
			var axes = new Vector3[15];
			for (int i = 0; i < 3; i++)
			{
				axes[i] = s.rotation * Axis(i);
				axes[3 + i] = o.rotation * Axis(i);
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					axes[6 + i * 3 + j] = Vector3.Cross(axes[i], axes[3 + j]);
			Vector3 between = s.center - o.center;
			foreach (Vector3 raw in axes)
			{
				if (raw.sqrMagnitude < 1e-8f)
					continue;
				Vector3 l = raw.normalized;
				float rs = 0f, ro = 0f;
				for (int i = 0; i < 3; i++)
				{
					rs += Get(s.half, i) * Math.Abs(Vector3.Dot(axes[i], l));
					ro += Get(o.half, i) * Math.Abs(Vector3.Dot(axes[3 + i], l));
				}
				float along = Vector3.Dot(between, l);
				float overlap = rs + ro - Math.Abs(along);
				if (overlap <= 0f)
					return false;
				if (overlap < depth)
				{
					depth = overlap;
					normal = along < 0f ? -l : l;
				}
			}
			return true;
		}

		// ---------------- helpers ----------------

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		internal static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		internal static Vector3 Axis(int i)
		{
			return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
		}
	}
}
