/// <summary>
/// Weather words for the menus and the intensity of a condition now.
/// </summary>
public static class WeatherHelpers
{
	public static float GetWeatherIntensityPct(WeatherManager.Condition condition)
	{
		float pct;
		return WeatherManager.Instance().intensityPct.TryGetValue(condition, out pct) ? pct : 0f;
	}

	/// <summary>
	/// The current condition as a player reads it, e.g. "sunny" or "stormy".
	/// </summary>
	public static string GetPrettyWeatherConditionString()
	{
		return GetWeatheryString(WeatherManager.Instance().GetCurrentCondition(), false);
	}

	/// <summary>
	/// The condition as a word, e.g. "rainy"; capitalised when asked.
	/// </summary>
	public static string GetWeatheryString(WeatherManager.Condition condition, bool capitalise)
	{
		string s;
		switch (condition)
		{
			case WeatherManager.Condition.SUNNY: s = "sunny"; break;
			case WeatherManager.Condition.MOONY: s = "moony"; break;
			case WeatherManager.Condition.CLOUDY: s = "cloudy"; break;
			case WeatherManager.Condition.FOG: s = "foggy"; break;
			case WeatherManager.Condition.RAIN: s = "rainy"; break;
			case WeatherManager.Condition.SNOW: s = "snowy"; break;
			case WeatherManager.Condition.WIND: s = "windy"; break;
			case WeatherManager.Condition.TEMP_LOW: s = "cold"; break;
			case WeatherManager.Condition.TEMP_HIGH: s = "hot"; break;
			case WeatherManager.Condition.THUNDERSTORM: s = "stormy"; break;
			case WeatherManager.Condition.ECLIPSE_SOLAR: s = "a solar eclipse"; break;
			case WeatherManager.Condition.ECLIPSE_LUNAR: s = "a lunar eclipse"; break;
			default: s = "unknown"; break;
		}
		return capitalise ? char.ToUpper(s[0]) + s.Substring(1) : s;
	}
}
