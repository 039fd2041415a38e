using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as host/ does, with a fresh save folder, and keeps what it printed.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	protected GameHost Host;
	readonly string saveDir = Path.Combine(Path.GetTempPath(), "brasarix-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Application.persistentDataPath = saveDir;
		PlayerPrefs.Reload();
		Host = new GameHost(Log);
		Host.Start();
		AtNoon();
	}

	/// <summary>Ends this game as a player quitting would, and starts the next on the same save folder.</summary>
	protected void Restart()
	{
		Host.Quit();
		Engine.Reset();
		ForgetSingletons();
		Host = new GameHost(Log);
		Host.Start();
		AtNoon();
	}

	public void Dispose()
	{
		Engine.Reset();
		ForgetSingletons();
		if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
	}

	/// <summary>The game's singletons keep their instance in a static field; the next test's game starts without them, as a new process would.</summary>
	static void ForgetSingletons()
	{
		var game = typeof(CoreController).Assembly;
		foreach (var type in game.GetTypes())
			for (var t = type; t != null && t.Assembly == game && !t.ContainsGenericParameters; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly && f.FieldType.IsClass && f.Name.IndexOf("instance", StringComparison.OrdinalIgnoreCase) >= 0)
						f.SetValue(null, null);
	}

	/// <summary>Runs host input and returns what it printed.</summary>
	protected string Run(string commands)
	{
		int from = Log.ToString().Length;
		Host.Run(commands);
		return Log.ToString().Substring(from);
	}

	/// <summary>The screen point of a world point, as host input.</summary>
	protected static string At(Vector3 world)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		return p.x.ToString("0.#", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.#", CultureInfo.InvariantCulture);
	}

	/// <summary>A tap on the upper part of the Knowledge Tree.</summary>
	protected static string TapTree()
	{
		return "tap " + At(PocoManager.Instance().GetEntanglementShrine().Position + Vector3.up * 3f) + "\n";
	}

	/// <summary>The day cycle runs on the machine's clock; a game under test starts at noon, so that no test depends on when it runs.</summary>
	void AtNoon()
	{
		if (DayNightController.Instance()) DayNightController.Instance().currentCycleTime = 12f * 3600f;
	}

	/// <summary>Plays the first three quests through as their events would come; the last lifts the HUD's locks.</summary>
	protected static void CompleteQuests()
	{
		var q = QuestManager.Instance();
		q.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		q.AddBool("MENUOPEN:QUARK", true);
		q.SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
		q.SomethingHappened("PRODUCEQUANTA", 3);
		q.SomethingHappened(BrasarixEvent.Collect, string.Empty, string.Empty, 1);
	}
}
