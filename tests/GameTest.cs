using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own data folder and a fresh engine.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "trucktest-" + Guid.NewGuid().ToString("N"));
	protected static readonly string repoRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("BUNDLE_SERVER_DIR", Path.Combine(repoRoot, "stubs/bundles"));
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(dataDir, true);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}
}
