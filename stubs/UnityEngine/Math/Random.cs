// Stand-in for UnityEngine.Random: the engine's global random generator (backed here by System.Random):
// int Range excludes max, float Range and value include both ends.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random(Environment.TickCount);

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// Uniform in the unit disc.
		public static Vector2 insideUnitCircle
		{
			get
			{
				float r = MathF.Sqrt(value), a = value * 2f * MathF.PI;
				return new Vector2(r * MathF.Cos(a), r * MathF.Sin(a));
			}
		}

		// Uniform in [0, 1], both ends included.
		public static float value { get { return generator.Next(0, 0x1000001) / (float)0x1000000; } }

		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive) return generator.Next(minInclusive, maxExclusive);
			// Like the engine, a reversed range gives a value in (max, min].
			if (minInclusive > maxExclusive) return (int)(minInclusive - generator.NextInt64(0, (long)minInclusive - maxExclusive));
			return minInclusive;
		}

		// Uniformly distributed rotation (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				float u1 = value, u2 = value * 2f * MathF.PI, u3 = value * 2f * MathF.PI;
				float s1 = MathF.Sqrt(1f - u1), s2 = MathF.Sqrt(u1);
				return new Quaternion(s1 * MathF.Sin(u2), s1 * MathF.Cos(u2), s2 * MathF.Sin(u3), s2 * MathF.Cos(u3));
			}
		}
	}
}
