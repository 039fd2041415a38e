/*
 * Checks requirement assets and the weather manager's broadcast to its listeners, building the
 * requirements in memory with CreateInstance.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Requirements and the weather listeners.</summary>
public class RulesTests : GameTest
{
	static DateRangeRequirement Range(int startYear, int endYear)
	{
		var r = ScriptableObject.CreateInstance<DateRangeRequirement>();
		// Year 0 is paired with Month.None to leave that end open. Any other year is taken from
		// January.
		r.start = new DateRangeRequirement.DateTime2 { year = startYear, month = startYear == 0 ? TimeUtil.Month.None : TimeUtil.Month.January };
		r.end = new DateRangeRequirement.DateTime2 { year = endYear, month = endYear == 0 ? TimeUtil.Month.None : TimeUtil.Month.January };
		return r;
	}

	[Fact]
	public void RequirementsAreMetAndNamed()
	{
		int year = DateTime.Now.Year;
		// Relative to the current year, so the test stays valid: past ended last January, and now
		// spans today.
		var past = Range(year - 2, year - 1);
		var now = Range(year - 1, year + 1);
		var openStart = Range(0, year + 1);
		Assert.False(past.IsMet());
		Assert.True(now.IsMet());
		Assert.True(openStart.IsMet());

		var either = ScriptableObject.CreateInstance<OrRequirement>();
		either.requirements = new RequirementSO[] { past, now };
		Assert.True(either.IsMet());
		// The Or takes its name from its first requirement. Once that requirement's optional name
		// is set, the optional name wins.
		Assert.Equal("Date Range", either.NiceName);
		past.optionalNiceName = "Last year";
		Assert.Equal("Last year", either.NiceName);
		either.requirements = new RequirementSO[0];
		// An Or with no requirements is never met.
		Assert.False(either.IsMet());
	}

	[Fact]
	public void WeatherChangesReachEachListener()
	{
		var weather = WeatherManager.Instance();
		weather.intensityPct.Clear();
		weather.intensityPct[WeatherManager.Condition.RAIN] = 60f;
		weather.intensityPct[WeatherManager.Condition.SUNNY] = 20f;
		// tracker hears the broadcast without being added, so trackers register themselves when
		// constructed.
		var tracker = new GatherableWeatherTracker();
		var removed = new GatherableWeatherTracker();
		weather.RemoveWeatherListener(removed);
		weather.BroadcastWeatherChangeNotification();
		// The current condition is the most intense one: rain at 60 beats sun at 20.
		Assert.Equal(WeatherManager.Condition.RAIN, weather.GetCurrentCondition());
		Assert.Equal(60f, tracker.GetCachedIntensity(WeatherManager.Condition.RAIN));
		Assert.Equal(20f, tracker.GetCachedIntensity(WeatherManager.Condition.SUNNY));
		// -1 marks a condition that was not in the broadcast.
		Assert.Equal(-1f, tracker.GetCachedIntensity(WeatherManager.Condition.SNOW));
		Assert.Empty(removed.ActiveGatherableConditions);
		Assert.Equal("Sun Gem", weather.GetWeatherGemDataForCondition(WeatherManager.Condition.SUNNY).displayName);
		// Removed at the end so the tracker does not stay registered after the test.
		weather.RemoveWeatherListener(tracker);
	}
}
