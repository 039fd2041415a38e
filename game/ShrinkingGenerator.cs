/*
 * Wraps a generator and scales its radius over a countdown, using timing values from the shared
 * EntanglementField data. The radius stays full during a grace period, then pulses, then shrinks
 * in a straight line to zero. Update advances the countdown, and Ruptured jumps it ahead to the
 * final shrink.
 */
using UnityEngine;

public class ShrinkingGenerator : System.Object, ICircle, IEntanglementGenerator, IShrinkingGenerator, IUpdatableEntanglementGenerator {
    private EntanglementData entanglementData;
	private IEntanglementGenerator _generator;
	private float currentTime;
	private float totalTime;

	public ShrinkingGenerator(IEntanglementGenerator generator, float time) {
		_generator = generator;
		currentTime = 0f;
		totalTime = time;
        entanglementData = EntanglementField.Instance().EntanglementData;
	}

	public void Update(float dt) {
		currentTime += dt;
	}

	public bool IsDone() {
		return currentTime >= totalTime;
	}

    public void Ruptured() {
        // The jump only moves forward: if the countdown is already past the start of the final
        // shrink, it is left as is.
        float pulseStartTime = totalTime - (entanglementData.ShrinkTime * entanglementData.PulseTimeRatio);
        if (currentTime < pulseStartTime)
            currentTime = pulseStartTime;
    }

    public float OriginalRadius {
        get { return _generator.Radius; }
    }

    public float TimeLeft() {
        return totalTime - currentTime;
    }

	private float Ratio() {
        return Ratio(entanglementData, TimeLeft());
	}

    public static float Ratio(EntanglementData entanglementData, float timeLeft) {
        float shrinkTime = entanglementData.ShrinkTime;
        float pulseMagnitude = entanglementData.PulseMagnitude;

        if (timeLeft > entanglementData.TimeToRecede / 2)
            return 1; //during grace period, no shrinking.

        // Between half of TimeToRecede and ShrinkTime left, the radius pulses, with a phase that
        // grows with the square of the time since the grace period ended.
        if (timeLeft > shrinkTime) {
            float timeElapsed = entanglementData.TimeToRecede - timeLeft;
            float recedeTimeBiased = timeElapsed - entanglementData.TimeToRecede / 2;

            return 1 + Mathf.Sin((recedeTimeBiased * recedeTimeBiased) / 100) * pulseMagnitude;
        }

        // r runs from 0 to 1 across the shrink time. It keeps pulsing until it reaches 1 -
        // PulseTimeRatio, then falls from 1 to 0 in a straight line; with a PulseTimeRatio of
        // 0.25, r = 0.875 gives 0.5.
        float r = (shrinkTime - timeLeft) / shrinkTime;
        float maxPulseRatio = 1 - entanglementData.PulseTimeRatio;

        if (r < maxPulseRatio) {
            float s = Mathf.Sin(r * entanglementData.PulseSpeed) * pulseMagnitude;
            return 1 + s;
        }
        return 1 - ((r - maxPulseRatio) * (1f / entanglementData.PulseTimeRatio));
    }

	public Vector3 Position {
        get { return _generator.Position; }
	}

	public float Radius {
        get { return _generator.Radius * this.Ratio(); }
	}

	public IEntanglementGenerator GetBaseGenerator() {
		return _generator.GetBaseGenerator();
	}
}
