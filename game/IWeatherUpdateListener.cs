/// <summary>
/// Receiver that is handed WeatherChangedData when the weather updates.
/// </summary>
public interface IWeatherUpdateListener
{
    void WeatherUpdated(WeatherChangedData data);
}
