using UnityEngine;

/// <summary>
/// Distances, flattening to the ground plane (XZ) and range mapping.
/// </summary>
public static class MathUtil
{
	public static float Distance(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	public static float DistanceXZ(Vector3 a, Vector3 b)
	{
		return Mathf.Sqrt(DistanceSquaredXZ(a, b));
	}

	public static float DistanceSquaredXZ(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x, dz = a.z - b.z;
		return dx * dx + dz * dz;
	}

	/// <summary>
	/// True when b is no further than r from a.
	/// </summary>
	public static bool WithinDistance(Vector3 a, Vector3 b, float r)
	{
		return (a - b).sqrMagnitude <= r * r;
	}

	/// <summary>
	/// The unit direction that pushes defender away from attacker.
	/// </summary>
	public static Vector3 GetRepulseDir(Vector3 defender, Vector3 attacker)
	{
		return (defender - attacker).normalized;
	}

	/// <summary>
	/// The vector with its height dropped: (x, 0, z).
	/// </summary>
	public static Vector3 GetXZ(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	/// <summary>
	/// Swaps the two values if needed so that a is the smaller.
	/// </summary>
	public static void Order(ref float a, ref float b)
	{
		if (a > b)
		{
			float t = a;
			a = b;
			b = t;
		}
	}

	/// <summary>
	/// Maps v linearly from [inMin, inMax] to [outMin, outMax], unclamped: callers clamp where they
	/// need to.
	/// </summary>
	public static float ScaleToRange(float v, float inMin, float inMax, float outMin, float outMax)
	{
		return outMin + (v - inMin) * (outMax - outMin) / (inMax - inMin);
	}
}
