using UnityEngine;

/// <summary>
/// Holds the particle system of an effect for the scripts that start and stop it; the first one on
/// this object or its children when none is set.
/// </summary>
public class ParticleEffect : MonoBehaviour
{
	public ParticleSystem particleEffect;

	void Awake()
	{
		if (!particleEffect)
		{
			particleEffect = GetComponentInChildren<ParticleSystem>();
		}
	}
}
