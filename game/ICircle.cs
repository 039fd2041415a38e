using UnityEngine;

/// <summary>
/// A circle on the ground: the shape every entanglement generator has, given by its centre and
/// radius.
/// </summary>
public interface ICircle
{
	Vector3 Position { get; }
	float Radius { get; }
}
