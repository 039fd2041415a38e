/*
 * Flower settings asset: weather condition, harvest cap, flat per-minute rate, size and two
 * prefabs.
 */
using UnityEngine;

public class FlowerData : ScriptableObject {
	public WeatherManager.Condition weatherType;
	public int maxWeatherHarvested;
	public float flatRatePerMin;
	public PMFlowerSize size;
	public GameObject gemToShow;
	public GameObject lootShooter;

	public enum PMFlowerSize
	{
		SMALL,
		MEDIUM,
		LARGE,
		/// <summary>
		/// NumSizes follows the three sizes, so its value is 3.
		/// </summary>
		NumSizes
	}
	
}
