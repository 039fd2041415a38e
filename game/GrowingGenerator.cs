/*
 * Wraps another generator and grows its radius from an initial size up to the full radius over a
 * set time, which Update advances. Position and base generator come straight from the wrapped
 * generator.
 */
using UnityEngine;

public class GrowingGenerator : ICircle, IEntanglementGenerator, IUpdatableEntanglementGenerator {
	private IEntanglementGenerator _generator;
	private float currentTime;
	private float totalTime;
	private float initialSize;

	public GrowingGenerator(IEntanglementGenerator generator, float time, float initialSize = 0f) {
		_generator = generator;
		currentTime = 0f;
		this.totalTime = time;
		this.initialSize = initialSize;
	}

	public void Update(float dt) {
		currentTime += dt;
		// Clamping keeps currentTime between 0 and totalTime, so IsDone stays true and the ratio
		// never passes 1.
		currentTime = Mathf.Clamp(currentTime, 0, totalTime);
	}

	public bool IsDone() {
		return currentTime >= totalTime;
	}

	private float Ratio() {
		// The initial size becomes a fraction of the wrapped radius: an initial size of 2 with
		// radius 10, halfway through, gives Lerp(0.2, 1, 0.5) = 0.6, so the radius is 6.
		float initialRatio = initialSize / _generator.Radius;
		
		float amount = Mathf.Clamp01(currentTime / totalTime);
		return Mathf.Lerp(initialRatio, 1f, amount);
	}

	public Vector3 Position {
        get{ return _generator.Position; }
	}

	public float Radius {
        get{ return _generator.Radius * Ratio(); }
	}

	public float FinalRadius {
		get{ return _generator.Radius; }
	}

	public IEntanglementGenerator GetBaseGenerator() {
		return _generator.GetBaseGenerator();
	}
}
