// The gradient ("improved Perlin") noise behind the stand-ins for the public noise samples
// (PerlinNoise, Perlin) and MegaFiers' MegaPerlin: a lattice whose corners carry pseudo-random
// gradients picked through a permutation of 0..255 shuffled from a seed, blended with the quintic
// fade 6t^5 - 15t^4 + 10t^3. Values lie in about -1..1 and are 0 on every lattice point.
using System;

internal sealed class GradientNoise
{
	// The twelve edge midpoints of a cube, the gradients a corner may carry (repeated to fill 16).
	static readonly int[,] gradients =
	{
		{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
		{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
		{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 },
		{ 1, 1, 0 }, { 0, -1, 1 }, { -1, 1, 0 }, { 0, -1, -1 },
	};

	readonly int[] perm = new int[512];
	readonly int repeat;

	/// <summary>A noise whose lattice is shuffled from seed; a repeat above 0 makes it tile every repeat units.</summary>
	internal GradientNoise(int seed, int repeat = 0)
	{
		this.repeat = repeat;
		var p = new int[256];
		for (int i = 0; i < 256; i++) p[i] = i;
		// Fisher-Yates with a 32-bit xorshift stream from the seed (never zero).
		uint state = (uint)seed * 2654435761u ^ 0x9E3779B9u;
		if (state == 0) state = 1;
		for (int i = 255; i > 0; i--)
		{
			state ^= state << 13; state ^= state >> 17; state ^= state << 5;
			int j = (int)(state % (uint)(i + 1));
			int t = p[i]; p[i] = p[j]; p[j] = t;
		}
		for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
	}

	static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static double Lerp(double a, double b, double t) { return a + t * (b - a); }

	int Wrap(int i) { return repeat > 0 ? ((i % repeat) + repeat) % repeat : i; }

	double Corner(int x, int y, int z, double dx, double dy, double dz)
	{
		int h = perm[perm[perm[Wrap(x) & 255] + (Wrap(y) & 255)] + (Wrap(z) & 255)] & 15;
		return gradients[h, 0] * dx + gradients[h, 1] * dy + gradients[h, 2] * dz;
	}

	internal double Noise(double x, double y, double z)
	{
		int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y), z0 = (int)Math.Floor(z);
		double fx = x - x0, fy = y - y0, fz = z - z0;
		double u = Fade(fx), v = Fade(fy), w = Fade(fz);

		double x00 = Lerp(Corner(x0, y0, z0, fx, fy, fz), Corner(x0 + 1, y0, z0, fx - 1, fy, fz), u);
		double x10 = Lerp(Corner(x0, y0 + 1, z0, fx, fy - 1, fz), Corner(x0 + 1, y0 + 1, z0, fx - 1, fy - 1, fz), u);
		double x01 = Lerp(Corner(x0, y0, z0 + 1, fx, fy, fz - 1), Corner(x0 + 1, y0, z0 + 1, fx - 1, fy, fz - 1), u);
		double x11 = Lerp(Corner(x0, y0 + 1, z0 + 1, fx, fy - 1, fz - 1), Corner(x0 + 1, y0 + 1, z0 + 1, fx - 1, fy - 1, fz - 1), u);
		return Lerp(Lerp(x00, x10, v), Lerp(x01, x11, v), w);
	}

	/// <summary>
	/// The 2D noise: a slice of the 3D lattice at a fixed height between lattice planes (on a
	/// lattice plane the z gradients would drop out and flatten it).
	/// </summary>
	internal double Noise(double x, double y) { return Noise(x, y, 0.5); }
}
