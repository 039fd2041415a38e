/*
 * Fixes a generator's position when it is built but still reads its radius live, so the circle
 * stays in place while it can still resize.
 */
using UnityEngine;

public class ImmobileGenerator : System.Object, ICircle, IEntanglementGenerator {
	public IEntanglementGenerator _generator;
	private Vector3 position;

	public ImmobileGenerator(IEntanglementGenerator generator) {
		_generator = generator;
		position = generator.Position;
	}
	
	public Vector3 Position {
		get{ return position; }
	}

	public float Radius {
        get{ return _generator.Radius; }
	}

	public IEntanglementGenerator GetBaseGenerator() {
		return _generator.GetBaseGenerator();
	}
}
