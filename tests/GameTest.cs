// Test support: a fresh folder for the game's saved files, one server stand-in for the whole run on the address that
// the resource "APIServerURL" names, and a clean engine stand-in around each test.
using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly GameServer server;

	static GameTest()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		}
		server = new GameServer(new Uri(WebAPI.apiURL).Port);
		server.Start();
	}

	protected GameTest()
	{
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>Runs frames of the engine stand-in until done is true; false when maxFrames pass first.</summary>
	protected static bool RunUntil(Func<bool> done, int maxFrames = 900)
	{
		return PlayerLoop.RunUntil(done, maxFrames);
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
	}
}
