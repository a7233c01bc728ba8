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
		Directory.CreateDirectory(dataDir);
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

	/// <summary>Runs player commands and returns what the game printed meanwhile.</summary>
	protected static string Play(params string[] commands)
	{
		return Capture(() => { foreach (string command in commands) Player.Run(command); });
	}

	protected static string Capture(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			play();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>A Globals made as the game makes it, loading the progress file.</summary>
	protected static Globals NewGlobals()
	{
		return new GameObject("Global").AddComponent<Globals>();
	}

	protected static Globals Global { get { return GameObject.Find("Global").GetComponent<Globals>(); } }

	protected static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	/// <summary>From the main menu to the level list of a league, its bundle downloaded.</summary>
	protected static string OpenLeague(string button)
	{
		return Play("click PlayButton", "click LeagueModeButton", "click " + button, "wait 0.2");
	}
}
