/*
 * Checks that events sent through the AnalyticsManager land in the DeltaDNA event log as one JSON
 * line each, with parameters in the order added.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Analytics events recorded through the scene's AnalyticsManager and the DeltaDNA stand-in.</summary>
public class AnalyticsTests : GameTest
{
	[Fact]
	public void RecordEventWritesTheEventAndItsParamsToTheLog()
	{
		Assert.True(AnalyticsManager.IsAvailable());
		AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("xpEarned").AddParam("xp", 25).AddParam("userLevel", 3));
		AnalyticsManager.Instance().InitializationEvent("initialization_GameSparksAuthenticationStep_Success");
		// Only the two newest lines are compared, so earlier content of the log does not matter.
		var lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "ddna-events.log")).TakeLast(2);
		Assert.Equal(new[] {
			"{\"name\":\"xpEarned\",\"params\":{\"xp\":25,\"userLevel\":3}}",
			"{\"name\":\"initialization_GameSparksAuthenticationStep_Success\",\"params\":{}}" }, lines);
	}
}
