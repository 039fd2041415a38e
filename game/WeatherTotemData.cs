using UnityEngine;

/// <summary>
/// Function asset of a weather totem: a node of the quanta network. A data source feeds the
/// network; a transmitter passes packets on and gathers them.
/// </summary>
public class WeatherTotemData : ScriptableObject
{
	[Tooltip("True for a data source, false for a transmitter")]
	public bool dataSource;
	[Tooltip("Reach of the totem in metres")]
	public float radius = 10f;
	public WeatherManager.Condition condition;
	[Tooltip("Gems of the totem's weather in one gathered packet")]
	public int quantaPacketSize = 1;
}
