/*
 * Holds per-asset settings for meteor chunks: despawn timing, explosion and upward forces, and
 * optional custom gravity.
 */
using UnityEngine;

public class MeteorChunkData : ScriptableObject {
    public float timeTillScaleOut;
    public float scaleOutDuration;
    public float explosionForce;
    public float explosionRadius;
    public float upwardForce;
    public bool useCustomGravity;
    public Vector3 CustomGravity;
}
