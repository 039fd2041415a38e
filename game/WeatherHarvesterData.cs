using UnityEngine;

/// <summary>
/// Function asset of a weather harvester shrine pad: the weather it harvests.
/// </summary>
public class WeatherHarvesterData : ScriptableObject
{
	public WeatherManager.Condition harvestType;
}
