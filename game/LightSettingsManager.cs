using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the scene lit for the current day phase: the ambient light, the fog and the sun
/// (RenderSettings.sun, else the first directional light) take the TimeOfDaySettings of the phase,
/// blended from the look they had over the phase's transitionTime. The first look is set at once.
/// The phase's ambient particles take over from the last phase's under the camera pivot.
/// A phase with no settings keeps the look as it is.
/// </summary>
public class LightSettingsManager
{
	private readonly List<TimeOfDaySettings> settings;
	private TimeOfDaySettings target;
	private Look from;
	private float blend = 1f;
	private Light sun;
	private readonly ParticleDaySettings particles = new ParticleDaySettings();

	private struct Look
	{
		public Color ambientLight;
		public Color fogColor;
		public float fogDensity;
		public Color sunColor;
		public float sunIntensity;
		public Quaternion sunRotation;
	}

	public LightSettingsManager(List<TimeOfDaySettings> timeOfDaySettings)
	{
		settings = timeOfDaySettings ?? new List<TimeOfDaySettings>();
	}

	public void Update()
	{
		DayNightController controller = DayNightController.Instance();
		if (!controller)
		{
			return;
		}
		DayNightController.DayPhase phase = controller.currentPhase;
		TimeOfDaySettings wanted = settings.Find(s => s != null && s.dayPhase == phase);
		if (wanted == null)
		{
			return;
		}

		if (wanted != target)
		{
			sun = FindSun();
			bool first = target == null;
			target = wanted;
			from = CurrentLook();
			blend = first || target.transitionTime <= 0f ? 1f : 0f;
			particles.ChangePrefab(target.particlePrefab);
		}
		else if (blend < 1f)
		{
			blend = Mathf.Min(1f, blend + Time.deltaTime / target.transitionTime);
		}
		else if (!sun)
		{
			sun = FindSun();
		}

		RenderSettings.ambientLight = Color.Lerp(from.ambientLight, target.ambientLight, blend);
		RenderSettings.fogColor = Color.Lerp(from.fogColor, target.fogColor, blend);
		RenderSettings.fogDensity = Mathf.Lerp(from.fogDensity, target.fogDensity, blend);
		if (sun)
		{
			sun.color = Color.Lerp(from.sunColor, target.sunColor, blend);
			sun.intensity = Mathf.Lerp(from.sunIntensity, target.sunIntensity, blend);
			sun.transform.rotation = Quaternion.Slerp(from.sunRotation, Quaternion.Euler(target.sunAngles), blend);
		}
	}

	private Look CurrentLook()
	{
		Look look = new Look {
			ambientLight = RenderSettings.ambientLight,
			fogColor = RenderSettings.fogColor,
			fogDensity = RenderSettings.fogDensity,
			sunColor = target.sunColor,
			sunIntensity = target.sunIntensity,
			sunRotation = Quaternion.Euler(target.sunAngles)
		};
		if (sun)
		{
			look.sunColor = sun.color;
			look.sunIntensity = sun.intensity;
			look.sunRotation = sun.transform.rotation;
		}
		return look;
	}

	private static Light FindSun()
	{
		if (RenderSettings.sun)
		{
			return RenderSettings.sun;
		}
		foreach (Light light in Object.FindObjectsOfType<Light>())
		{
			if (light.type == LightType.Directional)
			{
				return light;
			}
		}
		return null;
	}
}
