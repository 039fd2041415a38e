/*
 * Holds a circle position and radius that are set when it is built, and serves as its own
 * entanglement generator by returning itself as the base.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

public class BombGenerator : ICircle, IEntanglementGenerator
{
	public BombGenerator(Vector3 pos, float radius)
	{
		Position = pos;
		Radius = radius;
	}

	#region ICircle required overrides

	public Vector3 Position { get; set; }
	public float Radius { get; set; }

	#endregion

	public IEntanglementGenerator GetBaseGenerator()
	{
		return this;
	}
}
