/*
 * Holds tunable noise parameters as a component and turns coordinates into terrain noise values.
 * GetNoise picks a generator by style, and those generators feed the supplied PerlinNoise, Unity's
 * Mathf.PerlinNoise, or the shared MegaPerlin instance. MakeNoise picks between the 2D Noise path
 * and the 3D fractal Brownian motion path using useDistanceFromCenterOfWorld. Every generator
 * returns 0 while enabled is false.
 */
using UnityEngine;

public class TerrainNoise : MonoBehaviour
{
	/// <summary>
	/// Height is an alias with the same value as Ground, so both reach the Ground case in GetNoise.
	/// </summary>
	public enum Style { Ground, Height = Ground, Mountain, Erosion, TestNoise2D, TestNoise3D }

	public bool useDistanceFromCenterOfWorld;

	public Style style;
	public RunTerrain terrain;
	public bool enabled = true;
	bool oldEnabled = true;
	public float offset = 0.5f;
	public float distance = 100;
	public float maxDistance = 100;
	public int numberOfPasses = 1;
	[Header("Basic Noise - Pass 1")]
	[Range(0, 10)]
	public float persistance = 1;
	float oldPersistance = 1;
	[Range(1, 20)]
	public float frequency = 7;
	float oldFrequency = 7;
	[Range(0, 10)]
	public float amplitude = 0.01f;
	float oldAmplitude = 0.01f;
	public float maxMag = 10;
	[Range(1, 10)]
	public float exp = 1;
	float oldExp = 1;
	[Header("Fractal Noise - Pass 2")]
	[Range(0, 10)]
	public int octaves = 2;
	int oldOctaves = 2;
	[Range(0, 1)]
	public float hurstIndex = 0.5f;
	float oldHurstIndex = 0.5f;
	[Range(0, 1)]
	public float lacunarity = 0.16f;
	float oldLacunarity = 0.16f;

	public float TestNoise2D(float x, float z, PerlinNoise noise)
	{
		return Noise(x, z);
	}

	public float TestNoise3D(float x, float y, float z, PerlinNoise noise)
	{
		return FractalBrownianMotion3D(x, y, z);
	}


	public float MakeNoise(float x, float y, float z)
	{
		var result = 0f;

		// On the 2D path, y is passed as Noise's second coordinate, so z is ignored.
		if (useDistanceFromCenterOfWorld)
		{
			result = FractalBrownianMotion3D(x, y, z);
		}
		else
		{
			result = Noise(x, y);
		}

		return result;
	}

	float Ground(float x, float z, PerlinNoise perlin)
	{
		return FractalNoise2D(x, z, perlin);
	}

	float Erosion(float x, float z, PerlinNoise perlin)
	{
		var ground = FractalNoise2D(x, z, perlin);
		// The second sample is warped by the first, and Mathf.Min(0, …) keeps only values at or
		// below zero.
		return Mathf.Min(0, FractalNoise2D(x + ground, z + ground, perlin));
	}

	float Caves(float x, float y, float z, PerlinNoise perlin)
	{
		var caves = FractalNoise3D(x, y, z, perlin);
		// Warps the sample by the first result, doubles y, and takes the absolute value so the
		// result is never negative.
		return Mathf.Abs(FractalNoise3D(x + caves, y * 2 + caves, z + caves, perlin));
	}

	float Mountains(float x, float y, float z, PerlinNoise perlin)
	{
		return FractalBrownianMotion3D(x, y, z);
	}

	public float GetNoise(float x, float z, PerlinNoise noise)
	{
		// The 2D overload samples at y equal to 0.
		return GetNoise(x, 0, z, noise);
	}

	public float GetNoise(float x, float y, float z, PerlinNoise noise)
	{
		var result = 0f;

		switch (style)
		{
			case Style.Ground:
				result = Ground(x, z, noise);
				break;
			case Style.Mountain:
				result = Mountains(x, y, z, noise);
				break;
			case Style.Erosion:
				result = Erosion(x, z, noise);
				break;
			case Style.TestNoise2D:
				result = TestNoise2D(x, z, noise);
				break;
			case Style.TestNoise3D:
				result = TestNoise3D(x, y, z, noise);
				break;
			default:
				// Reached only for values outside the named styles.
				throw new System.ArgumentOutOfRangeException();
		}

		return result;
	}

	public float Noise(float x, float y)
	{
		if (!enabled)
		{
			return 0;
		}

		// Coordinates are divided by frequency, the Perlin sample of about 0 to 1 is scaled by
		// amplitude, then raised to exp; with exp 1 the result is simply sample times amplitude.
		return Mathf.Pow(Mathf.PerlinNoise(x / frequency, y / frequency) * amplitude, exp);
	}

	public double OctavePerlin(float x, float y, float z)
	{
		if (!enabled)
		{
			return 0;
		}

		// A new Perlin object is built on every call.
		Perlin perlin = new Perlin(-1);
		return perlin.OctavePerlin(x, y, z, octaves, persistance);
	}

	public float FractalNoise2D(float x, float z, PerlinNoise noise)
	{
		if (!enabled)
		{
			return 0;
		}

		return noise.FractalNoise2D(x, z, octaves, frequency, amplitude);
	}

	public float FractalNoise3D(float x, float y, float z, PerlinNoise noise)
	{
		if (!enabled)
		{
			return 0;
		}

		return noise.FractalNoise3D(x, y, z, octaves, frequency, amplitude);
	}

	public float Noise2(float x, float y)
	{
		if (!enabled)
		{
			return 0;
		}

		var amp = amplitude;
		var dist = Vector3.Distance(new Vector3(x, 0, y), Vector3.zero) / distance;
		// Example: amplitude 0.01, distance 100 and a point 200 units from the origin give dist 2,
		// so amp becomes 0.01 * 2 / 2 = 0.01; amp is capped at maxMag.
		amp = amp * dist / 2;
		if (amp >= maxMag)
		{
			amp = maxMag;
		}

		return Mathf.Pow(Mathf.PerlinNoise(x / frequency, y / frequency) * amp, exp);
	}

	public float FractalBrownianMotion3D(float x, float y, float z)
	{
		if (!enabled)
		{
			return 0;
		}

		// Uses the shared MegaPerlin instance, so TestNoise3D and Mountains ignore the PerlinNoise
		// they receive.
		return MegaPerlin.Instance.fBm1(x, y, z, hurstIndex, lacunarity, octaves);// octaves has to be a float
	}
}
