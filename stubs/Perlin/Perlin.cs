// Stand-in for the Perlin class of a public "improved Perlin noise" sample: gradient noise on a
// fixed lattice, optionally tiling, summed over octaves and scaled to 0..1.
public class Perlin
{
	readonly GradientNoise noise;

	/// <summary>repeat above 0 makes the noise tile every repeat units; -1 (or 0) never tiles.</summary>
	public Perlin(int repeat)
	{
		noise = new GradientNoise(0, repeat > 0 ? repeat : 0);
	}

	/// <summary>
	/// Octave i samples at 2^i times the coordinates with weight persistence^i; the weighted sum
	/// of the noise (moved to 0..1) is divided by the sum of the weights, so the result is in 0..1.
	/// </summary>
	public double OctavePerlin(double x, double y, double z, int octaves, double persistence)
	{
		double total = 0, frequency = 1, amplitude = 1, maxValue = 0;
		for (int i = 0; i < octaves; i++)
		{
			total += (noise.Noise(x * frequency, y * frequency, z * frequency) + 1) / 2 * amplitude;
			maxValue += amplitude;
			amplitude *= persistence;
			frequency *= 2;
		}
		return maxValue > 0 ? total / maxValue : 0;
	}
}
