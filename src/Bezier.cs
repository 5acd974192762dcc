using UnityEngine;

/// <summary>
/// A cubic Bezier curve from p0 to p3, pulled towards the control points p1 and p2. Parameter
/// "time" runs 0..1 along the curve.
/// </summary>
public class Bezier : ICurve
{
	/// <summary>
	/// How many straight pieces a new curve's length is measured with; 0 skips the measuring and
	/// takes a quick estimate instead (callers that never read length set it to 0 around
	/// construction).
	/// </summary>
	public static int bezierLengthPrecision = 16;

	readonly Vector3 p0;
	readonly Vector3 p1;
	readonly Vector3 p2;
	readonly Vector3 p3;
	readonly float _length;

	public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
		if (bezierLengthPrecision > 0)
		{
			_length = MeasureLength(bezierLengthPrecision);
		}
		else
		{
			// The curve is no longer than its control polygon and no shorter than its chord.
			float chord = (p3 - p0).magnitude;
			float polygon = (p1 - p0).magnitude + (p2 - p1).magnitude + (p3 - p2).magnitude;
			_length = (chord + polygon) * 0.5f;
		}
	}

	/// <summary>
	/// The arc length, measured when the curve was made (see bezierLengthPrecision).
	/// </summary>
	public float length
	{
		get { return _length; }
	}

	public Vector3 Evaluate(float time)
	{
		float u = 1f - time;
		return u * u * u * p0 + 3f * u * u * time * p1 + 3f * u * time * time * p2 + time * time * time * p3;
	}

	/// <summary>
	/// The tangent (velocity) of the curve at time.
	/// </summary>
	public Vector3 Derivative(float time)
	{
		float u = 1f - time;
		return 3f * u * u * (p1 - p0) + 6f * u * time * (p2 - p1) + 3f * time * time * (p3 - p2);
	}

	/// <summary>
	/// The curve time at which the given fraction (0..1) of the arc length has been covered, so
	/// evenly spaced fractions give evenly spaced points; iterations sets the search's accuracy.
	/// </summary>
	public float Reparameterize(float time, int iterations)
	{
		return TimeAtLength(Mathf.Clamp01(time) * ArcLength(0f, 1f), iterations);
	}

	/// <summary>
	/// Moves distance along the curve from currentTime and returns the point reached, with its
	/// time. If the curve ends first, the point is an end and distance keeps what is left.
	/// </summary>
	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time)
	{
		float total = ArcLength(0f, 1f);
		float target = ArcLength(0f, Mathf.Clamp01(currentTime)) + distance;
		if (target >= total)
		{
			time = 1f;
			distance = target - total;
			return p3;
		}
		if (target <= 0f)
		{
			time = 0f;
			distance = target;
			return p0;
		}
		time = TimeAtLength(target, iterations);
		distance = 0f;
		return Evaluate(time);
	}

	/// <summary>
	/// The point of the curve closest to v: the best of iterations + 1 even samples, then refined
	/// around it.
	/// </summary>
	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time)
	{
		int samples = Mathf.Max(1, iterations);
		float best = 0f;
		float bestDistance = float.PositiveInfinity;
		for (int i = 0; i <= samples; i++)
		{
			float t = (float)i / samples;
			float d = (Evaluate(t) - v).sqrMagnitude;
			if (d < bestDistance)
			{
				best = t;
				bestDistance = d;
			}
		}
		float step = 1f / samples;
		for (int i = 0; i < 10; i++)
		{
			step *= 0.5f;
			foreach (float t in new float[] { best - step, best + step })
			{
				float clamped = Mathf.Clamp01(t);
				float d = (Evaluate(clamped) - v).sqrMagnitude;
				if (d < bestDistance)
				{
					best = clamped;
					bestDistance = d;
				}
			}
		}
		time = best;
		return Evaluate(best);
	}

	/// <summary>
	/// The point of the curve closest to v by repeatedly keeping the half of the time range whose
	/// quarter point lies nearer; cheaper than ClosestPointOnCurve but can miss on tight bends.
	/// </summary>
	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time)
	{
		float low = 0f;
		float high = 1f;
		for (int i = 0; i < iterations; i++)
		{
			float quarter = (high - low) * 0.25f;
			float nearLow = (Evaluate(low + quarter) - v).sqrMagnitude;
			float nearHigh = (Evaluate(high - quarter) - v).sqrMagnitude;
			float middle = (low + high) * 0.5f;
			if (nearLow < nearHigh)
			{
				high = middle;
			}
			else
			{
				low = middle;
			}
		}
		time = (low + high) * 0.5f;
		return Evaluate(time);
	}

	/// <summary>
	/// The box around iterations + 1 evenly spaced points of the curve.
	/// </summary>
	public Bounds Boundingbox(int iterations)
	{
		int samples = Mathf.Max(1, iterations);
		Vector3 min = p0;
		Vector3 max = p0;
		for (int i = 1; i <= samples; i++)
		{
			Vector3 point = Evaluate((float)i / samples);
			min = new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), Mathf.Min(min.z, point.z));
			max = new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), Mathf.Max(max.z, point.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>
	/// The same curve run from p3 back to p0.
	/// </summary>
	public ICurve Flipped()
	{
		return new Bezier(p3, p2, p1, p0);
	}

	float MeasureLength(int pieces)
	{
		float sum = 0f;
		Vector3 previous = p0;
		for (int i = 1; i <= pieces; i++)
		{
			Vector3 point = Evaluate((float)i / pieces);
			sum += (point - previous).magnitude;
			previous = point;
		}
		return sum;
	}

	static readonly float[] gaussNodes = { -0.9061798f, -0.5384693f, 0f, 0.5384693f, 0.9061798f };
	static readonly float[] gaussWeights = { 0.2369269f, 0.4786287f, 0.5688889f, 0.4786287f, 0.2369269f };

	/// <summary>
	/// Arc length between two times, by 5-point Gauss-Legendre integration of the speed.
	/// </summary>
	float ArcLength(float from, float to)
	{
		float half = (to - from) * 0.5f;
		float middle = (to + from) * 0.5f;
		float sum = 0f;
		for (int i = 0; i < gaussNodes.Length; i++)
		{
			sum += gaussWeights[i] * Derivative(middle + half * gaussNodes[i]).magnitude;
		}
		return sum * half;
	}

	/// <summary>
	/// The time at which the arc length from the start reaches target, found by bisection.
	/// </summary>
	float TimeAtLength(float target, int iterations)
	{
		float low = 0f;
		float high = 1f;
		for (int i = 0; i < Mathf.Max(1, iterations); i++)
		{
			float middle = (low + high) * 0.5f;
			if (ArcLength(0f, middle) < target)
			{
				low = middle;
			}
			else
			{
				high = middle;
			}
		}
		return (low + high) * 0.5f;
	}
}
