/*
 * Drives the running game through the GameTest host and checks what follows a weather reading or a
 * change of day phase. It checks the tree menu's weather text, the music phase, the scene light
 * and ambient colour, the particle effects under the camera pivot, a weather tracker's cache and
 * the analytics event log. Most tests move the clock with DayNightController's SetTimeTo… calls or
 * by writing currentCycleTime, and then wait briefly before asserting. Server weather comes from a
 * weather.json file in the persistent data path, which the tests expect to be read at start-up and
 * again at each new phase.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The weather from the game's server, the day cycle's phases and what follows them (music, light, ambient particles, weather listeners), the clock cheats, lightning and weather markers.</summary>
public class WeatherTests : GameTest
{
	/// <summary>
	/// Reads AudioManager's private musicPhase field by reflection, so a test can see which day
	/// phase the music is following.
	/// </summary>
	static DayNightController.DayPhase MusicMix()
	{
		var phase = typeof(AudioManager).GetField("musicPhase", BindingFlags.NonPublic | BindingFlags.Instance);
		return (DayNightController.DayPhase)phase.GetValue(AudioManager.Instance());
	}

	[Fact]
	public void WithLocationOnTheServersWeatherReachesTheTreeMenuAtTheStartAndAtEachPhase()
	{
		// The file is written before Restart so the start-up weather request reads it. Although
		// HAIL has the higher intensity here, the menu is expected to report sunny.
		string file = Path.Combine(Application.persistentDataPath, "weather.json");
		File.WriteAllText(file, "{\"intensityPct\": {\"SUNNY\": 80, \"HAIL\": 90}, \"temperature\": 22}");
		// Per the test name, the server weather depends on location being enabled. The finally
		// block turns it off again so later tests start without it.
		Input.location.isEnabledByUser = true;
		try
		{
			Restart();
			Host.Run("wait 3\n");
			Assert.Contains("Your current weather is sunny and 22°C.", Run(TapTree() + "show\n"));
			// Rewriting the file alone changes nothing on screen; the move to dusk starts a new
			// phase, and 0.2 s later the still-open menu is expected to show Rainy and the
			// temperature to read 9.
			File.WriteAllText(file, "{\"intensityPct\": {\"RAIN\": 60}, \"temperature\": 9}");
			DayNightController.Instance().SetTimeToDusk();
			Assert.Contains("PFB_btn_ActiveWeatherType(Clone)/txt_Title: Rainy", Run("wait 0.2\nshow\n"));
			Assert.Equal(9f, WeatherManager.Instance().GetCurrentTemperature());

			// With the offline variable set, the move to night must not pick up the rewritten
			// file, so the condition stays RAIN even though the file now says SUNNY.
			System.Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", "1");
			File.WriteAllText(file, "{\"intensityPct\": {\"SUNNY\": 80}, \"temperature\": 22}");
			DayNightController.Instance().SetTimeToNight();
			Assert.Equal(WeatherManager.Condition.RAIN, WeatherManager.Instance().GetCurrentCondition());
		}
		finally
		{
			Input.location.isEnabledByUser = false;
			System.Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", null);
		}
	}

	[Fact]
	public void AtDuskTheMusicMixChangesAndTheOpenKnowledgeTreeMenuHearsOfIt()
	{
		// Intensities written straight into intensityPct are not shown until the next phase, so
		// with RAIN at 40 the open menu must not yet say Sunny.
		var weather = WeatherManager.Instance();
		weather.intensityPct[WeatherManager.Condition.RAIN] = 40f;
		Host.Run("wait 3\n");
		Assert.DoesNotContain("txt_Title: Sunny", Run(TapTree() + "show\n"));
		Assert.Equal(DayNightController.DayPhase.Day, MusicMix());

		weather.intensityPct[WeatherManager.Condition.SUNNY] = 75f;
		var day = DayNightController.Instance();
		// The phase change is only seen on a later update, hence the 0.2 s wait before the menu,
		// the music phase and the logged dayPhase event are checked.
		day.currentCycleTime = day.duskTime;
		Assert.Contains("PFB_btn_ActiveWeatherType(Clone)/txt_Title: Sunny", Run("wait 0.2\nshow\n"));
		Assert.Equal(DayNightController.DayPhase.Dusk, MusicMix());
		Assert.Contains("\"dayPhase\":\"Dusk\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ddna-events.log")));
	}

	[Fact]
	public void TheClockCheatsMoveTheCycleTimeAndSetThePhaseWithItsMusic()
	{
		Host.Wait(1f);
		var day = DayNightController.Instance();
		float before = day.currentCycleTime;
		day.AddHours(2f);
		// Cycle time is in seconds, so 2 hours is 7200; the ±1 range allows for float rounding on
		// a large cycle time.
		Assert.InRange(day.currentCycleTime - before, 7199f, 7201f);

		day.SetTimeToDawn();
		Assert.Equal(DayNightController.DayPhase.Dawn, day.GetCurrentDayPhase());
		Assert.Equal(DayNightController.DayPhase.Dawn, MusicMix());
		// This adds the seconds left until dayTime plus one, which lands one second into Day.
		// Unlike SetTimeToDawn, which takes effect at once, this change needs a frame, hence the
		// 0.1 s wait.
		day.AddSeconds(day.dayTime - day.currentCycleTime + 1f);
		Host.Wait(0.1f);
		Assert.Equal(DayNightController.DayPhase.Day, day.GetCurrentDayPhase());
		Assert.Equal(DayNightController.DayPhase.Day, MusicMix());
	}

	[Fact]
	public void TheSceneLightBlendsIntoTheNightSettings()
	{
		Host.Wait(6f);
		var sun = Object.FindObjectOfType<Light>();
		Assert.Equal(1f, sun.intensity, 3);
		// The switch to night starts a blend: 2.5 s in, the intensity is expected between the day
		// value of 1 and the night value of 0.2, and 3 s later it has settled on the night light
		// and ambient colour.
		DayNightController.Instance().SetTimeToNight();
		Host.Wait(2.5f);
		Assert.InRange(sun.intensity, 0.3f, 0.9f);
		Host.Wait(3f);
		Assert.Equal(0.2f, sun.intensity, 3);
		Assert.Equal(new Color(0.15f, 0.18f, 0.3f, 1f), RenderSettings.ambientLight);
	}

	[Fact]
	public void EachPhaseSwapsTheAmbientParticlesUnderTheCameraPivot()
	{
		Host.Wait(1f);
		// Phase particles are instantiated as children of the god-mode camera's look-at point, so
		// they are found there by their clone names.
		var pivot = FlatLandCam.Instance.godModeCamLookAtPoint.transform;
		System.Func<string, ParticleSystem> particles = name => pivot.Find(name + "(Clone)").GetComponent<ParticleSystem>();
		var pollen = particles("Pollen");
		Assert.True(pollen.isPlaying);

		DayNightController.Instance().SetTimeToNight();
		Host.Wait(0.1f);
		Assert.False(pollen.isPlaying);
		Assert.True(particles("Fireflies").isPlaying);

		DayNightController.Instance().SetTimeToDawn();
		Host.Wait(0.1f);
		Assert.False(particles("Fireflies").isPlaying);

		DayNightController.Instance().SetTimeToDay();
		Host.Wait(0.1f);
		Assert.True(pollen.isPlaying);
		// Returning to day must restart the same Pollen instance rather than add a second one.
		Assert.Single(pivot.Cast<Transform>(), t => t.name == "Pollen(Clone)");
	}

	[Fact]
	public void TheGatherableTrackerForgetsWeatherThatHasStoppedAtTheNextPhase()
	{
		Host.Wait(1f);
		var weather = WeatherManager.Instance();
		// A newly built tracker is expected to hear phase changes on its own. It caches RAIN at 60
		// at dusk; once rain is 0 at the next phase, it reports −1 and lists no active conditions.
		var tracker = new GatherableWeatherTracker();
		weather.intensityPct[WeatherManager.Condition.RAIN] = 60f;
		DayNightController.Instance().SetTimeToDusk();
		Assert.Equal(60f, tracker.GetCachedIntensity(WeatherManager.Condition.RAIN));
		weather.intensityPct[WeatherManager.Condition.RAIN] = 0f;
		DayNightController.Instance().SetTimeToNight();
		Assert.Equal(-1f, tracker.GetCachedIntensity(WeatherManager.Condition.RAIN));
		Assert.Empty(tracker.ActiveGatherableConditions);
	}

	[Fact]
	public void ATaggedTargetAndAStrikeThatThundersThenGoes()
	{
		var target = new GameObject("Target").AddComponent<AffectedByWeather>().gameObject;
		var strike = new GameObject("Strike").AddComponent<LightningBehaviour>();
		Host.Wait(0.5f);
		// Adding AffectedByWeather is expected to set the object's tag within half a second. The
		// strike still exists at 0.5 s, is gone by 1.1 s, and leaves a thunder_track clip playing.
		Assert.Equal(WeatherManager.affectedByWeatherTag, target.tag);
		Assert.True(strike);
		Host.Wait(0.6f);
		Assert.False(strike);
		Assert.Contains(AudioManager.Instance().GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.StartsWith("thunder_track"));
	}

	[Fact]
	public void AWeatherMarkerGrowsToItsRadiusThenGoes()
	{
		var marker = new GameObject("Marker").AddComponent<WeatherMarker>();
		marker.radius = 4f;
		marker.fadeTime = 2f;
		Host.Wait(1f);
		// With radius 4 and fadeTime 2, one second in the scale is expected near 2 (halfway to the
		// radius). After 2.1 s the marker has destroyed itself.
		Assert.InRange(marker.transform.localScale.x, 1.8f, 2.2f);
		Host.Wait(1.1f);
		Assert.False(marker);
	}

	[Fact]
	public void TheDayCycleNamesItsNextPhaseAndANewPhaseIsRecorded()
	{
		Host.Run("wait 3\n");
		var day = DayNightController.Instance();
		Assert.Equal(DayNightController.DayPhase.Day, day.GetCurrentDayPhase());
		float toNext;
		// GetNextDayPhase returns the next phase's name and, through toNext, the seconds until it.
		// By day that is duskTime minus the current cycle time, within a second. At night the next
		// phase is Dawn, still a positive time away.
		Assert.Equal("Dusk", day.GetNextDayPhase(out toNext));
		Assert.InRange(toNext, day.duskTime - day.currentCycleTime - 1f, day.duskTime - day.currentCycleTime + 1f);
		day.SetTimeToNight();
		Assert.Equal("Dawn", day.GetNextDayPhase(out toNext));
		Assert.True(toNext > 0f);
		Host.Wait(0.2f);
		Assert.Equal(DayNightController.DayPhase.Night, day.GetCurrentDayPhase());
		Assert.Contains("\"dayPhase\":\"Night\"", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "ddna-events.log")));
	}
}
