/*
 * Holds a fixed position and radius, either copied once from another generator or given directly.
 * It returns itself as its base generator, so the GetBaseGenerator chain through the wrapping
 * generators stops here.
 */
using UnityEngine;

public class SimpleGenerator : ICircle, IEntanglementGenerator {
	public SimpleGenerator(IEntanglementGenerator generator) {
		Position = generator.Position;
		Radius = generator.Radius;
	}

	public SimpleGenerator(Vector3 position, float radius) {
		Position = position;
		Radius = radius;
	}

	public Vector3 Position { get; private set; }

	public float Radius { get; private set; }

	public IEntanglementGenerator GetBaseGenerator() {
		return this;
	}
}
