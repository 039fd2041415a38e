using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as host/ does, with a fresh save folder, and keeps what it printed.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	protected readonly GameHost Host;
	readonly string saveDir = Path.Combine(Path.GetTempPath(), "brasarix-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Application.persistentDataPath = saveDir;
		PlayerPrefs.Reload();
		Host = new GameHost(Log);
		Host.Start();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
	}
}
