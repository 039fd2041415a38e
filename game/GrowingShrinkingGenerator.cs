/// <summary>
/// Chains a GrowingGenerator and a ShrinkingGenerator built from the same size generator: the
/// circle grows first, then shrinks. CurrentGenerator picks the phase, and Position, Radius and
/// Update delegate to it. IsDone needs both phases finished, and shrink-specific queries always go
/// to the shrinking part.
/// </summary>
public class GrowingShrinkingGenerator : ICircle, IEntanglementGenerator, IShrinkingGenerator, IUpdatableEntanglementGenerator
{
	GrowingGenerator growingGenerator;
	ShrinkingGenerator shrinkingGenerator;


	public GrowingShrinkingGenerator(IEntanglementGenerator size, float growTime, float shrinkTime)
	{
		growingGenerator = new GrowingGenerator (size, growTime, 0);
		shrinkingGenerator = new ShrinkingGenerator (size, shrinkTime);
	}

	public void Update(float dt)
	{
		if (!CurrentGenerator.IsDone ()) {
			CurrentGenerator.Update(dt);
		}
	}

	public bool IsDone()
	{
		return growingGenerator.IsDone() && shrinkingGenerator.IsDone();
	}
		
	public float OriginalRadius { get
		{
			return shrinkingGenerator.OriginalRadius;
		}
	}

	public void Ruptured()
	{
		shrinkingGenerator.Ruptured ();
	}

	IUpdatableEntanglementGenerator CurrentGenerator {
		get {
			return (!(growingGenerator.IsDone())) ? growingGenerator : shrinkingGenerator;
		}
	}

	public float TimeLeft()
	{
		return shrinkingGenerator.TimeLeft ();
	}

	public UnityEngine.Vector3 Position {
		get
		{
			return CurrentGenerator.Position;
		}
	}

	public float Radius {
		get
		{
			return CurrentGenerator.Radius;
		}
	}

	public IEntanglementGenerator GetBaseGenerator(){
		return this;
	}
}
