// This interface allows the game to optionally submit events in a
// type safe way. For more information see the manual integration
// intructions on http://docs.deltadna.net/advanced-integration/manual/
public interface IAnalyticsEventRecorder
{
	/// <summary>
	/// The self-referencing constraint makes T the concrete event class itself.
	/// </summary>
	void RecordEvent<T>(T gameEvent) where T : DeltaDNA.GameEvent<T>;
}
