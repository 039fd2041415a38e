using UnityEngine;

/// <summary>
/// Something with a place and a reach, kept by the LocationObjectRegistry.
/// </summary>
public interface ILocatable
{
	Vector3 Position { get; }
	float Radius { get; }
}
