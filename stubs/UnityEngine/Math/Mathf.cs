// Stand-in for UnityEngine.Mathf: the engine's float maths helpers, with the same formulas
// (Round is to even like the engine's, PerlinNoise is a real 2D Perlin noise).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Static float helpers that either forward to System.MathF or compute the engine's formulas
	/// inline; PerlinNoise reads a 512-entry table built once from the fixed permutation, indexed
	/// modulo 256.
	/// </summary>
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Abs(float f) { return MathF.Abs(f); }
		public static float Pow(float f, float p) { return MathF.Pow(f, p); }
		public static float Exp(float power) { return MathF.Exp(power); }
		public static float Floor(float f) { return MathF.Floor(f); }
		public static float Ceil(float f) { return MathF.Ceiling(f); }
		public static float Round(float f) { return MathF.Round(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
		public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			if (delta > 180f) delta -= 360f;
			return a + delta * Clamp01(t);
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		/// <summary>
		/// Only this six-argument form exists here; Unity also offers overloads that default
		/// maxSpeed to infinity and deltaTime to Time.deltaTime.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo)
			{
				output = originalTo;
				currentVelocity = (output - originalTo) / deltaTime;
			}
			return output;
		}

		// Ken Perlin's improved noise in 2D, mapped from [-1, 1] to [0, 1].
		public static float PerlinNoise(float x, float y)
		{
			float fx = Floor(x), fy = Floor(y);
			int xi = (int)(long)fx & 255, yi = (int)(long)fy & 255;
			float xf = x - fx, yf = y - fy;
			float u = Fade(xf), v = Fade(yf);
			int aa = Perm[Perm[xi] + yi], ab = Perm[Perm[xi] + yi + 1];
			int ba = Perm[Perm[xi + 1] + yi], bb = Perm[Perm[xi + 1] + yi + 1];
			float x1 = LerpUnclamped(Grad(aa, xf, yf), Grad(ba, xf - 1f, yf), u);
			float x2 = LerpUnclamped(Grad(ab, xf, yf - 1f), Grad(bb, xf - 1f, yf - 1f), u);
			// The result is clamped into [0, 1] here, whereas Unity documents that its noise may
			// come out slightly below 0 or above 1.
			return Clamp01((LerpUnclamped(x1, x2, v) + 1f) * 0.5f);
		}
		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }
		static float Grad(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}
		static readonly int[] Perm = BuildPermutation();
		static int[] BuildPermutation()
		{
			int[] p = {
				151,160,137,91,90,15,131,13,201,95,96,53,194,233,7,225,140,36,103,30,69,142,8,99,37,240,21,10,23,
				190,6,148,247,120,234,75,0,26,197,62,94,252,219,203,117,35,11,32,57,177,33,88,237,149,56,87,174,20,125,136,171,168,
				68,175,74,165,71,134,139,48,27,166,77,146,158,231,83,111,229,122,60,211,133,230,220,105,92,41,55,46,245,40,244,
				102,143,54,65,25,63,161,1,216,80,73,209,76,132,187,208,89,18,169,200,196,135,130,116,188,159,86,164,100,109,198,173,186,
				3,64,52,217,226,250,124,123,5,202,38,147,118,126,255,82,85,212,207,206,59,227,47,16,58,17,182,189,28,42,
				223,183,170,213,119,248,152,2,44,154,163,70,221,153,101,155,167,43,172,9,129,22,39,253,19,98,108,110,79,113,224,232,178,185,
				112,104,218,246,97,228,251,34,242,193,238,210,144,12,191,179,162,241,81,51,145,235,249,14,239,107,
				49,192,214,31,181,199,106,157,184,84,204,176,115,121,50,45,127,4,150,254,138,236,205,93,222,114,67,29,24,72,243,141,128,195,78,66,215,61,156,180 };
			int[] perm = new int[512];
			for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
			return perm;
		}
	}
}
