using UnityEngine;

/// <summary>
/// The look of one day phase: ambient light, fog, sun and ambient particles, and how long the
/// change into it takes.
/// </summary>
[System.Serializable]
public class TimeOfDaySettings
{
	public DayNightController.DayPhase dayPhase;

	public Color ambientLight = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color fogColor = new Color(0.7f, 0.75f, 0.8f, 1f);
	public float fogDensity = 0.002f;

	public Color sunColor = Color.white;
	public float sunIntensity = 1f;
	[Tooltip("The sun's rotation in Euler angles")]
	public Vector3 sunAngles = new Vector3(50f, -30f, 0f);

	[Tooltip("The ambient particles of this phase, one child each; none stops them all")]
	public GameObject particlePrefab;

	[Tooltip("Seconds taken to blend into these settings")]
	public float transitionTime = 5f;
}
