using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The weather where the player is: the intensity of each condition in percent and the
/// temperature, as the weather feed last reported them, and the listeners told of each change.
/// </summary>
public class WeatherManager
{
	public enum Condition
	{
		UNKNOWN,
		SUNNY,
		MOONY,
		CLOUDY,
		FOG,
		RAIN,
		SNOW,
		WIND,
		TEMP_LOW,
		TEMP_HIGH,
		THUNDERSTORM,
		ECLIPSE_SOLAR,
		ECLIPSE_LUNAR,
		NUM_CONDITIONS
	}

	/// <summary>
	/// Tag of the objects that lightning may strike.
	/// </summary>
	public static string affectedByWeatherTag = "AffectedByWeather";

	static WeatherManager instance;

	/// <summary>
	/// Intensity of each condition now, 0 to 100; a condition missing is at 0.
	/// </summary>
	public Dictionary<Condition, float> intensityPct = new Dictionary<Condition, float>();
	public float temperature;

	readonly List<IWeatherUpdateListener> listeners = new List<IWeatherUpdateListener>();

	public static WeatherManager Instance()
	{
		if (instance == null)
		{
			instance = new WeatherManager();
		}
		return instance;
	}

	/// <summary>
	/// The conditions that have a weather gem to gather.
	/// </summary>
	public Condition[] gatherableConditions
	{
		get { return WeatherGems().Select(g => g.weatherCondition).Distinct().ToArray(); }
	}

	public void AddWeatherListener(IWeatherUpdateListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveWeatherListener(IWeatherUpdateListener listener)
	{
		listeners.Remove(listener);
	}

	/// <summary>
	/// Tells every listener, in the order they were added, that the weather may have changed.
	/// </summary>
	public void BroadcastWeatherChangeNotification()
	{
		WeatherChangedData data = new WeatherChangedData();
		foreach (IWeatherUpdateListener listener in listeners.ToArray())
		{
			listener.WeatherUpdated(data);
		}
	}

	/// <summary>
	/// With location on and its service running, asks the game's server for the weather at the
	/// player's location, takes each condition's intensity and the temperature from the answer and
	/// tells the listeners. Without an answer the weather stays as it was.
	/// </summary>
	public void RequestWeather()
	{
		LocationServicesBehaviour location = LocationServicesBehaviour.Instance;
		if (!location.IsLocationEnabledbyUser || Input.location.status != LocationServiceStatus.Running)
		{
			return;
		}
		BaaSManager.Instance().GetWeather(location.Latitude, location.Longitude).Then(weather =>
		{
			intensityPct.Clear();
			foreach (string name in weather["intensityPct"].Keys)
			{
				Condition condition;
				if (Enum.TryParse(name, out condition))
				{
					intensityPct[condition] = float.Parse(weather["intensityPct"][name].ToJson(), CultureInfo.InvariantCulture);
				}
			}
			temperature = float.Parse(weather["temperature"].ToJson(), CultureInfo.InvariantCulture);
			BroadcastWeatherChangeNotification();
		}).WithDefaultErrorHandling().Done();
	}

	/// <summary>
	/// The most intense condition, or UNKNOWN when none is above 0.
	/// </summary>
	public Condition GetCurrentCondition()
	{
		Condition current = Condition.UNKNOWN;
		float best = 0f;
		foreach (KeyValuePair<Condition, float> pair in intensityPct)
		{
			if (pair.Value > best)
			{
				best = pair.Value;
				current = pair.Key;
			}
		}
		return current;
	}

	public float GetCurrentTemperature()
	{
		return temperature;
	}

	public WeatherGemDefinitionData GetWeatherGemDataForCondition(Condition condition)
	{
		return WeatherGems().FirstOrDefault(g => g.weatherCondition == condition);
	}

	static List<WeatherGemDefinitionData> WeatherGems()
	{
		CoreController core = CoreController.Instance();
		if (core && core.coreControllerData && core.coreControllerData.weatherDefinitionData)
		{
			return core.coreControllerData.weatherDefinitionData.weatherGems;
		}
		return new List<WeatherGemDefinitionData>();
	}
}
