/*
 * Enums and small value types for axes, handle kinds, color channels, repeat modes, scatter
 * settings, shape easing and mesh shape kinds. The two structs are value types whose fields are
 * public and mutable.
 */
using UnityEngine;

public enum MegaAxis
{
    X = 0,
    Y = 1,
    Z = 2,
}

public enum MegaHandleType
{
    Position = 0,
    Free = 1,
}

public enum MegaRGB
{
    Red = 0,
    Green = 1,
    Blue = 2,
    Alpha = 3,
}

public enum MegaRepeatMode
{
    Loop = 0,
    Clamp = 1,
    PingPong = 2,
}

public struct MegaScatterInst
{
    public Vector3 p;
    public float r;
}

public enum MegaScatterMode
{
    Density = 0,
    Count = 1,
}

public enum MegaScatterScaleMode
{
    XYZ = 0,
    XY = 1,
    XZ = 2,
    YZ = 3,
}

public enum MegaShapeEase
{
    Linear = 0,
    Sine = 1,
}

public struct MegaTriList
{
    public int[] tris;
}

public enum MeshShapeType
{
    Fill = 0,
    Tube = 1,
    Box = 2,
    Ribbon = 3,
}
