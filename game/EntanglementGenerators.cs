/// <summary>
/// Two circular generator contracts: one shrinks from an original radius, the other is updated by
/// frame delta.
/// </summary>
public interface IShrinkingGenerator : ICircle, IEntanglementGenerator
{
    float TimeLeft();
    bool IsDone();
    void Ruptured();
    float OriginalRadius { get; }
}

public interface IUpdatableEntanglementGenerator : ICircle, IEntanglementGenerator
{
    void Update(float dt);
    bool IsDone();
}
