using UnityEngine;

/// <summary>
/// The game's vector, rect and number helpers. In the global namespace it takes the name Math
/// over System.Math in game files.
/// </summary>
public static class Math
{
	/// <summary>
	/// The vector with y set to 0, i.e. its shadow on the ground plane.
	/// </summary>
	public static Vector3 FlattenY(this Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	/// <summary>
	/// The average of two vectors, e.g. the midpoint of two positions.
	/// </summary>
	public static Vector3 Average(Vector3 a, Vector3 b)
	{
		return (a + b) * 0.5f;
	}

	/// <summary>
	/// The vector shortened to maxLength if it is longer.
	/// </summary>
	public static Vector2 ClampVector(Vector2 v, float maxLength)
	{
		if (v.sqrMagnitude > maxLength * maxLength)
		{
			return v.normalized * maxLength;
		}
		return v;
	}

	/// <summary>
	/// Rotates v about the pivot point.
	/// </summary>
	public static Vector3 RotateVectorAroundPoint(Vector3 v, Vector3 pivot, Quaternion rotation)
	{
		return rotation * (v - pivot) + pivot;
	}

	/// <summary>
	/// The part of v that lies in the plane (v without its component along the plane's normal).
	/// </summary>
	public static Vector3 PlaneProjectVector(Plane plane, Vector3 v)
	{
		Vector3 normal = plane.normal;
		return v - normal * Vector3.Dot(v, normal);
	}

	/// <summary>
	/// A direction given in the transform's local axes, turned into world space (rotation only).
	/// </summary>
	public static Vector3 MakeRelativeTo(Transform t, Vector3 local)
	{
		return t.TransformDirection(local);
	}

	/// <summary>
	/// The centre of a rect.
	/// </summary>
	public static Vector2 Center(Rect r)
	{
		return new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
	}

	/// <summary>
	/// The rect grown by dx in width and dy in height, keeping its centre.
	/// </summary>
	public static Rect Grow(Rect r, float dx, float dy)
	{
		return new Rect(r.x - dx * 0.5f, r.y - dy * 0.5f, r.width + dx, r.height + dy);
	}

	/// <summary>
	/// 1 or -1, flipping sign every whole unit of x: 1 for 0 &lt;= x &lt; 1, -1 for 1 &lt;= x &lt; 2, ...
	/// </summary>
	public static float SquareWave(float x)
	{
		return Mathf.FloorToInt(x) % 2 == 0 ? 1f : -1f;
	}

	/// <summary>
	/// Whether the number has a decimal digit at index (0 = ones); 0 has one digit, the sign is
	/// ignored.
	/// </summary>
	public static bool HasDigit(int number, int index)
	{
		if (index < 0)
		{
			return false;
		}
		long rest = number < 0 ? -(long)number : number;
		int digits = 1;
		while (rest >= 10)
		{
			rest /= 10;
			digits++;
		}
		return index < digits;
	}

	/// <summary>
	/// The decimal digit at index (0 = ones) of the number's absolute value; 0 past its length.
	/// </summary>
	public static int GetDigit(int number, int index)
	{
		long rest = number < 0 ? -(long)number : number;
		for (int i = 0; i < index && rest > 0; i++)
		{
			rest /= 10;
		}
		return (int)(rest % 10);
	}

	/// <summary>
	/// Where to aim a shot of the given speed so it meets a target moving at constant velocity.
	/// When no interception is possible it aims at the target's current position.
	/// </summary>
	public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity)
	{
		Vector3 relativePosition = targetPosition - shooterPosition;
		Vector3 relativeVelocity = targetVelocity - shooterVelocity;
		float t = InterceptTime(shotSpeed, relativePosition, relativeVelocity);
		return targetPosition + relativeVelocity * t;
	}

	/// <summary>
	/// The earliest time t &gt;= 0 with |p + v t| = speed t; 0 when there is none.
	/// </summary>
	static float InterceptTime(float speed, Vector3 p, Vector3 v)
	{
		float a = Vector3.Dot(v, v) - speed * speed;
		float b = 2f * Vector3.Dot(p, v);
		float c = Vector3.Dot(p, p);
		if (System.Math.Abs(a) < 0.0001f)
		{
			// Target as fast as the shot: the equation is linear.
			float linear = System.Math.Abs(b) < 0.0001f ? 0f : -c / b;
			return Mathf.Max(linear, 0f);
		}
		float discriminant = b * b - 4f * a * c;
		if (discriminant < 0f)
		{
			return 0f;
		}
		float root = (float)System.Math.Sqrt(discriminant);
		float t1 = (-b - root) / (2f * a);
		float t2 = (-b + root) / (2f * a);
		float first = Mathf.Min(t1, t2);
		float second = Mathf.Max(t1, t2);
		if (first > 0f)
		{
			return first;
		}
		return Mathf.Max(second, 0f);
	}
}
