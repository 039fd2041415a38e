/*
 * Checks start-up and the show printout, event counting under parent categories, listener removal
 * in the event manager, and the game clock anchored to server time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The start, the event log and broadcast, and the server-anchored clock.</summary>
public class CoreTests : GameTest
{
	[Fact]
	public void StartBuildsTheSceneAndShowPrintsIt()
	{
		Host.Run("wait 0.5\nshow\n");
		Assert.True(CoreController.Instance());
		Assert.NotNull(CoreController.Instance().coreControllerData);
		Assert.Contains("[MainCanvas(Clone)]", Log.ToString());
		Assert.Contains("CoreController CoreController", Log.ToString());
	}

	[Fact]
	public void EventDatabaseCountsEventsWithTheirParentCategories()
	{
		var db = EventDatabase.Instance;
		db.ClearEvents();
		db.LogEvent("Quest.Tree:Grow");
		db.LogEvent("a:b:c:d");
		db.LogEvent(BrasarixEvent.Plant, "Seed");
		// Matching is expected to ignore case and to treat the dot in Quest.Tree as a level
		// separator.
		Assert.Equal(1, db.Count("quest"));
		Assert.Equal(1, db.Count("QUEST:tree"));
		Assert.Equal(1, db.Count("quest:tree:grow"));
		// The four-part event counts under a:b but is expected not to count under a:b:c.
		Assert.Equal(1, db.Count("a:b"));
		Assert.Equal(0, db.Count("a:b:c"));
		Assert.True(db.HasHappened("plant:seed"));
		Assert.False(db.HasHappened("never"));
		Assert.Equal(-922337217429372928L, db.TimeOf("never"));
		Host.Wait(3f);
		Assert.InRange(db.TimeSince("quest"), 2, 3);
	}

	class Listener : EventManager.IEventListener
	{
		public readonly List<BrasarixEvent> heard = new List<BrasarixEvent>();
		public void OnEvent(BrasarixEvent evnt) { heard.Add(evnt); }
	}

	[Fact]
	public void EventManagerReachesEveryListenerStillAdded()
	{
		var events = CoreController.Instance().EventManager;
		Listener kept = new Listener(), removed = new Listener();
		events.AddListener(kept);
		events.AddListener(removed);
		events.RemoveListener(removed);
		events.LogEvent(BrasarixEvent.BuyCapsule);
		Assert.Equal(new[] { BrasarixEvent.BuyCapsule }, kept.heard);
		Assert.Empty(removed.heard);
	}

	[Fact]
	public void GameTimeRunsFromTheServerTimeAndClampsLongFrames()
	{
		var time = new GameTime();
		time.IncrementSeconds(0.05f);
		Assert.Equal(0, time.CurrentServerSeconds());
		time.SetTimeFromServer(1000);
		// The 5 s frame is clamped, so the clock stays at 1000 rather than reaching 1005.
		time.IncrementSeconds(5f);
		Assert.Equal(1000, time.CurrentServerSeconds());
		// Sixteen steps of 0.0625 s, a value exact in binary floating point, sum to exactly 1.0
		// and move the clock to 1001.
		for (int i = 0; i < 16; i++) time.IncrementSeconds(0.0625f);
		Assert.Equal(1001, time.CurrentServerSeconds());
		time.SetLastUpdateTime(900);
		Assert.Equal(100, time.TimeToSim());
		// A last update later than the current time gives 0, not a negative span.
		time.SetLastUpdateTime(2000);
		Assert.Equal(0, time.TimeToSim());
	}

	[Fact]
	public void CoreControllerClockFollowsTheFrames()
	{
		long before = CoreController.Instance().CurrentSeconds();
		Host.Wait(2.05f);
		Assert.InRange(CoreController.Instance().CurrentSeconds() - before, 2, 3);
		// The date time must equal the counted seconds measured from the Unix epoch.
		Assert.Equal(CoreController.Instance().CurrentSeconds(), (long)(CoreController.Instance().GetCurrentDateTime() - new System.DateTime(1970, 1, 1)).TotalSeconds);
	}
}
