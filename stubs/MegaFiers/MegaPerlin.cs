// Stand-in for MegaFiers' MegaPerlin noise: one shared gradient noise with fractional Brownian
// motion (fBm) over it.
using System;

public class MegaPerlin
{
	public static MegaPerlin Instance { get; } = new MegaPerlin();

	readonly GradientNoise noise = new GradientNoise(1);

	/// <summary>
	/// fBm: octave i samples the noise at lacunarity^i times the point with weight
	/// lacunarity^(-i*H); a fractional part of octaves adds that share of one more octave.
	/// </summary>
	public float fBm1(float x, float y, float z, float H, float lacunarity, float octaves)
	{
		double sum = 0, frequency = 1;
		int whole = (int)Math.Floor(octaves);
		for (int i = 0; i < whole && frequency > 0; i++)
		{
			sum += noise.Noise(x * frequency, y * frequency, z * frequency) * Math.Pow(frequency, -H);
			frequency *= lacunarity;
		}
		double part = octaves - whole;
		if (part > 0 && frequency > 0)
			sum += part * noise.Noise(x * frequency, y * frequency, z * frequency) * Math.Pow(frequency, -H);
		return (float)sum;
	}
}
