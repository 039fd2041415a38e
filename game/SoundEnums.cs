/// <summary>
/// Options for which sound groups are ducked, and blend types for sound pockets.
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck = 0,
    OnlyDuckSFX = 1,
    OnlyDuckMusic = 2,
    DuckAll = 3,
}

public enum SoundPocketType
{
    Additive = 0,
    Subtractive = 1,
}
