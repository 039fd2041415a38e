using DeltaDNA;
using UnityEngine;

/// <summary>
/// The scene's analytics recorder: game events are handed to the DeltaDNA SDK. With no
/// AnalyticsManager in the scene IsAvailable is false and Instance() is null, and callers skip
/// recording.
/// </summary>
public class AnalyticsManager : MonoBehaviour, IAnalyticsEventRecorder
{
	static AnalyticsManager instance;

	public static AnalyticsManager Instance()
	{
		if (!instance)
		{
			instance = FindObjectOfType<AnalyticsManager>();
		}
		return instance;
	}

	public static bool IsAvailable()
	{
		return Instance() != null;
	}

	public void RecordEvent<T>(T gameEvent) where T : GameEvent<T>
	{
		DDNA.Instance.RecordEvent(gameEvent);
	}

	/// <summary>
	/// A start-up step reports its outcome as an event of that name, with no parameters.
	/// </summary>
	public void InitializationEvent(string name)
	{
		RecordEvent(new GameEvent(name));
	}
}
