// Stand-in for the PerlinNoise class of the public voxel-terrain sample the game's terrain used:
// seeded gradient noise summed over octaves (fractal noise), in 2D and 3D.
public class PerlinNoise
{
	readonly GradientNoise noise;

	public PerlinNoise(int seed) { noise = new GradientNoise(seed); }

	/// <summary>
	/// Octaves of noise over the plane: octave i samples at (x, z) * 2^i / frequency (frequency
	/// is the length of the first octave's features) with amplitude amplitude / 2^i.
	/// </summary>
	public float FractalNoise2D(float x, float z, int octaves, float frequency, float amplitude)
	{
		double sum = 0, gain = 1;
		for (int i = 0; i < octaves; i++)
		{
			sum += noise.Noise(x * gain / frequency, z * gain / frequency) * amplitude / gain;
			gain *= 2;
		}
		return (float)sum;
	}

	/// <summary>The same sum of octaves through space.</summary>
	public float FractalNoise3D(float x, float y, float z, int octaves, float frequency, float amplitude)
	{
		double sum = 0, gain = 1;
		for (int i = 0; i < octaves; i++)
		{
			sum += noise.Noise(x * gain / frequency, y * gain / frequency, z * gain / frequency) * amplitude / gain;
			gain *= 2;
		}
		return (float)sum;
	}
}
