// Part of the stand-in for the Unity engine: Random, the seedable global random number source.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Global pseudo-random numbers (xorshift128). Seeded from the clock at start; InitState or
	/// seed makes the sequence repeatable.
	/// </summary>
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int currentSeed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		/// <summary>The seed last given; setting it restarts the sequence like InitState.</summary>
		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		/// <summary>Restarts the sequence from seed: the same seed always gives the same numbers.</summary>
		public static void InitState(int seed)
		{
			currentSeed = seed;
			// Spread the seed over the four state words with splitmix64 steps; never all zero.
			ulong z = (ulong)(uint)seed;
			s0 = (uint)SplitMix(ref z);
			s1 = (uint)SplitMix(ref z);
			s2 = (uint)SplitMix(ref z);
			s3 = (uint)SplitMix(ref z);
			if ((s0 | s1 | s2 | s3) == 0)
				s0 = 1;
		}

		static ulong SplitMix(ref ulong z)
		{
			z += 0x9E3779B97F4A7C15UL;
			ulong r = z;
			r = (r ^ (r >> 30)) * 0xBF58476D1CE4E5B9UL;
			r = (r ^ (r >> 27)) * 0x94D049BB133111EBUL;
			return r ^ (r >> 31);
		}

		static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>Random float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFF) / (float)0x7FFFFF; }
		}

		/// <summary>Random float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>
		/// Random int in [min, max): max is never returned. min when the two are equal; when
		/// min > max the result lies in (max, min].
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
			return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
		}

		/// <summary>Random point inside or on the circle of radius 1, evenly spread over its area.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * MathF.PI;
				float radius = MathF.Sqrt(value);
				return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
			}
		}

		/// <summary>Random rotation, evenly spread over all rotations.</summary>
		public static Quaternion rotation
		{
			get
			{
				// A uniform point on the unit 3-sphere from three uniform numbers.
				float u1 = value, u2 = value * 2f * MathF.PI, u3 = value * 2f * MathF.PI;
				float a = MathF.Sqrt(1f - u1), b = MathF.Sqrt(u1);
				return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
			}
		}
	}
}
