/*
 * Keeps a list of the WeatherManager's gatherable conditions whose intensity is above zero,
 * rebuilt on each weather update after the constructor registers as a listener. The list stays
 * empty until the first update, and lookups scan it instead of recomputing intensity.
 */
using System.Collections.Generic;
using UnityEngine;

public class GatherableWeatherTracker : IWeatherUpdateListener {
	public List<ConditionAndIntensity> ActiveGatherableConditions { get; private set; }
	public GatherableWeatherTracker() {
		ActiveGatherableConditions = new List<ConditionAndIntensity>();
		WeatherManager.Instance().AddWeatherListener(this);
	}

	public void WeatherUpdated(WeatherChangedData data) {
		DetermineActiveConditions();
	}

	public float GetCachedIntensity(WeatherManager.Condition condition) {
		for(int i = 0; i < ActiveGatherableConditions.Count; i++) {
			if(condition == ActiveGatherableConditions[i].condition) return ActiveGatherableConditions[i].intensity;
		}
		// Active entries always have intensity above zero, so -1 marks a condition that is not
		// currently active.
		return -1f;
	}

	void DetermineActiveConditions() {
		// Clearing first drops conditions whose intensity has fallen to zero since the last
		// update.
		ActiveGatherableConditions.Clear();
		WeatherManager.Condition[] conditions = WeatherManager.Instance().gatherableConditions;
		for(int i = 0; i < conditions.Length; i++) {
			float intensity = WeatherHelpers.GetWeatherIntensityPct(conditions[i]);
			if(intensity > 0) {
				ConditionAndIntensity curCondition = new ConditionAndIntensity();
				curCondition.condition = conditions[i];
				curCondition.intensity = intensity;
				ActiveGatherableConditions.Add(curCondition);
			}
		}
	}
}

public class ConditionAndIntensity {
	public WeatherManager.Condition condition;
	public float intensity;
}
