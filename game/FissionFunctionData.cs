/*
 * Asset holding fission settings: pickup radius, completion sound and loot-shooter prefab.
 */
using UnityEngine;

public class FissionFunctionData : ScriptableObject {
    [Tooltip("Radius within which this will fish world items")]
    public float         fissionRadius;
    public AudioClip     fissionCompleteClip;
    public GameObject    lootShooter;
}
