/*
 * A ScriptableObject asset holding default entanglement timing, factory radius, pulse and shrink
 * values.
 */
using UnityEngine;

public class EntanglementData : ScriptableObject {

	public float TimeToRecede = 5 * 60; // 5 minutes
	public float FactoryRadius = 1.5f;
	public float PulseMagnitude = .1f;
	public float PulseSpeed = 50f;
	public float PulseTimeRatio = .2f;
	public float ShrinkTime = 3;
}
