/*
 * Asset-stored shake settings: Magnitude defaults to 0.1 and Time to 1.0.
 */
using UnityEngine;

public class ShakeParam : ScriptableObject
{
#pragma warning disable 0649
    public float Magnitude = 0.1f;
    public float Time      = 1.0f;
#pragma warning restore 0649
}
