/// <summary>
/// The gem item gathered from one weather condition.
/// </summary>
public class WeatherGemDefinitionData : ItemBaseInfo
{
	public WeatherManager.Condition weatherCondition;
}
