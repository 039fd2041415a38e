using UnityEngine;

// The AudioManager's music mix, one mixer snapshot a day phase (DayNightController.DayPhase).
public partial class AudioManager
{
	private DayNightController.DayPhase musicPhase = DayNightController.DayPhase.INVALID;

	/// <summary>
	/// Moves the music mix to the snapshot named after the phase; at once while time is simmed,
	/// else over musicTransitionTime. The same phase again is left alone unless forced.
	/// </summary>
	public void SetMusicMixFromDayPhase(DayNightController.DayPhase phase, bool forceChange, bool simmingTime)
	{
		if (phase == musicPhase && !forceChange)
		{
			return;
		}
		musicPhase = phase;
		mainMixer.FindSnapshot(phase.ToString()).TransitionTo(simmingTime ? 0f : musicTransitionTime);
	}
}
