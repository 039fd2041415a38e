/*
 * An item definition whose weather condition comes from the FlowerData in its shrine's first
 * function slot.
 */
using UnityEngine;

public class FlowerDefinitionData : ItemBaseInfo {

	public ShrineData shrineData;
	
	public WeatherManager.Condition WeatherCondition{
		get {
			FlowerData fData = (shrineData.shrineFunctions[0] as FlowerData);
			return fData.weatherType;
		}
	}
}
