/*
 * Plain state container for one scatter effect: its mesh object, positions, timing, fade
 * direction, tolerance setting and a saved material.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScatterObjectData
{
    public GameObject scatterMeshObj;
    public List<Vector3> objectPositions = new List<Vector3>();
    /// <summary>
    /// Total length of the effect, 4 by default.
    /// </summary>
    public float totalEffectTime = 4.00f;
    public float effectT;
    public float elapsedEffectTime;
    public bool effectActive = false;
    public bool effectComplete = false;
    public bool fadeIn = false;
    public MegaScatterLayer.sludgeTolerance tolerance;
    public Material backupSharedMaterial;
}
